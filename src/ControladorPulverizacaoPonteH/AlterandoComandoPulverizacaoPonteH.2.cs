using Solribex.Maquina.Controladores.Modelo.AgregadoControladoresEspecificos;
using Solribex.Maquina.Controladores.Modelo.AgregadoControladores;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Alarmes;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Indicadores;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Sensores;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.TiposAplicacao;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.TiposControlador;
using Solribex.Maquina.Controladores.Mensagens.Controladores;
using Solribex.Maquina.Controladores.Mensagens.Controladores.Eventos;
using Solribex.Maquina.Controladores.Mensagens.Pulverizacao.ControlandoPulverizacaoPonteH;

namespace Solribex.Maquina.Controladores.CasosDeUso.Pulverizacao.ControladorPulverizacaoPonteH
{
    /// <summary>
    /// Changes the command of an H-bridge-driven spraying controller and always returns the outcome
    /// as a controller warning, whether or not the change succeeded.
    /// </summary>
    internal sealed class AlterandoComandoPulverizacaoPonteH : Framework.Aplicacao.Messaging.CommandHandler<AlterarComandoControlador<ComandoPulverizacaoPonteH>, AvisosControlador>
    {
        private readonly ServicoControlador<MetasSensorPulverizacao, MetasAlarmePulverizacao, MetasIndicadorPulverizacao, ParametroTipoAplicacaoPulverizacao, IndicadoresPulverizacao, SensoresPulverizacao, ComandoPulverizacao> servicoControlador;
        /// <summary>
        /// Cast to byte when building the key, so only controllers registered under the H-bridge
        /// type are changed.
        /// </summary>
        private const IdentidadeTipoControladorPulverizacao IdentidadeTipoControlador = IdentidadeTipoControladorPulverizacao.PonteH;

        public AlterandoComandoPulverizacaoPonteH(ServicoControlador<MetasSensorPulverizacao, MetasAlarmePulverizacao, MetasIndicadorPulverizacao, ParametroTipoAplicacaoPulverizacao, IndicadoresPulverizacao, SensoresPulverizacao, ComandoPulverizacao> servicoControlador)
        {
            this.servicoControlador = servicoControlador;
        }

        public async Task<AvisosControlador> Handle(AlterarComandoControlador<ComandoPulverizacaoPonteH> request, Framework.Aplicacao.Messaging.EventPublisher eventPublisher, CancellationToken cancellationToken)
        {
            var identidadeControlador = new Maquina.Mensagens.ModuloControlador.DispositivosControlando.Dados.IdentidadeDispositivoControlando(request.IdentidadeDispositivo,
                new Maquina.Mensagens.ModuloControlador.TiposControlador.Dados.IdentidadeTipoControlador(Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.TiposAplicacao.FabricaIdentidadeTipoAplicacao.Pulverizacao, (byte)IdentidadeTipoControlador));

            // The request command is converted to the generic spraying model before the service
            // applies it.
            var resultado = await servicoControlador.AlterarComando(identidadeControlador, AdaptadorControladorPulverizacao.CriarModelo(request.Comando), cancellationToken).NoSync();

            // Only a fully successful change publishes the event, so subscribers never see a
            // command that was not stored.
            if (Equals(resultado, Framework.Modelo.AlteracaoRealizada.Corretamente))
            {
                // The event carries the H-bridge command as received in the request, not the
                // converted model.
                var evento = new ComandoControladorAlterado<ComandoPulverizacaoPonteH>(identidadeControlador, request.Comando);

                eventPublisher.Publish(evento);
            }

            // Every outcome, success included, is mapped to a warning value, so callers must
            // inspect it to learn whether the change took effect.
            return AdaptadorControlador.CriarAvisosControlador(resultado);
        }
    }
}
