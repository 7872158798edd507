/*
 * Answers a query for a device's transistor spraying command by reading a stored controller from
 * the repository and adapting its command. The handler builds a composite key from the requested
 * device identity, the spraying application type and the transistor controller type. It then
 * restores the controller entity under that key. A missing entity becomes a warning result, and a
 * found one has its stored command converted into the transistor-specific form.
 */
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Alarmes;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Indicadores;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Sensores;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.TiposAplicacao;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.TiposControlador;
using Solribex.Maquina.Controladores.Modelo.AgregadoControladoresEspecificos;
using Solribex.Maquina.Controladores.Mensagens.Controladores;
using Solribex.Maquina.Controladores.Modelo.AgregadoControladores;
using Solribex.Maquina.Controladores.Mensagens.Pulverizacao.ControlandoPulverizacaoTransistor;

namespace Solribex.Maquina.Controladores.CasosDeUso.Pulverizacao.ControladorPulverizacaoTransistor
{
    internal sealed class ObtendoComandoPulverizacaoTransistor : Framework.Aplicacao.Messaging.QueryHandler<ObterComandoControlador<ComandoPulverizacaoTransistor>, Result<ComandoPulverizacaoTransistor, AvisosControlador>>
    {
        private readonly RepositorioControlador<MetasSensorPulverizacao, MetasAlarmePulverizacao, MetasIndicadorPulverizacao, ParametroTipoAplicacaoPulverizacao, IndicadoresPulverizacao, SensoresPulverizacao, ComandoPulverizacao> repositorioControlador;
        /// <summary>
        /// Fixes the controller type this handler queries; it is cast to byte below to form part of
        /// the lookup key.
        /// </summary>
        private const IdentidadeTipoControladorPulverizacao IdentidadeTipoControlador = IdentidadeTipoControladorPulverizacao.Transistor;

        public ObtendoComandoPulverizacaoTransistor(RepositorioControlador<MetasSensorPulverizacao, MetasAlarmePulverizacao, MetasIndicadorPulverizacao, ParametroTipoAplicacaoPulverizacao, IndicadoresPulverizacao, SensoresPulverizacao, ComandoPulverizacao> repositorioControlador)
        {
            this.repositorioControlador = repositorioControlador;
        }

        public async Task<Result<ComandoPulverizacaoTransistor, AvisosControlador>> Handle(ObterComandoControlador<ComandoPulverizacaoTransistor> request, CancellationToken cancellationToken)
        {
            // The key pairs the request's device with a type identity made of application type and
            // controller type, so the same device under another controller type is restored
            // separately.
            var identidadeControlador = new Maquina.Mensagens.ModuloControlador.DispositivosControlando.Dados.IdentidadeDispositivoControlando(request.IdentidadeDispositivo,
                new Maquina.Mensagens.ModuloControlador.TiposControlador.Dados.IdentidadeTipoControlador(Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.TiposAplicacao.FabricaIdentidadeTipoAplicacao.Pulverizacao, (byte)IdentidadeTipoControlador));

            var entidade = await repositorioControlador.Restaurar(identidadeControlador, cancellationToken).NoSync();

            // No stored controller for the key; the warning value is returned through an implicit
            // conversion to the failure side of the result.
            if (entidade == null)
            {
                return AvisosControlador.ControladorComButaoLigarInativadoNoTeclado;
            }
 
            // Only the command nested inside the entity's command is adapted; the rest of the
            // entity is not used here.
            return AdaptadorControladorPulverizacao.CriarDadoPulverizacaoTransistor(entidade.Comando.Comando);
        }
    }
}
