/*
 * Changes the spray command of an H-bridge spray controller. The handler builds the device
 * identity for the spray application and H-bridge controller type, and returns a not-found warning
 * if the repository cannot restore that controller. Otherwise it converts the message into the
 * domain command, applies it through the shared controller service, publishes a
 * ComandoControladorAlterado event carrying the original message only on success, and maps the
 * outcome to warnings.
 */
using Solribex.Maquina.Controladores.Mensagens.Controladores;
using Solribex.Maquina.Controladores.Mensagens.Controladores.Eventos;
using Solribex.Maquina.Controladores.Mensagens.Pulverizacao.ControlandoPulverizacaoPonteH;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.TiposAplicacao;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Alarmes;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Indicadores;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Sensores;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.TiposAplicacao;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.TiposControlador;
using Solribex.Maquina.Controladores.Modelo.AgregadoControladores;
using Solribex.Maquina.Controladores.Modelo.AgregadoControladoresEspecificos;
using Solribex.Framework.Aplicacao.Messaging;
using Solribex.Maquina.Controladores.Mensagens.Pulverizacao.Eventos;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosControlando.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.TiposControlador.Dados;

namespace Solribex.Maquina.Controladores.CasosDeUso.Pulverizacao.ControladorPulverizacaoPonteH;

internal sealed class
    AlterandoComandoPulverizacaoPonteH(
        ServicoControlador<MetasSensorPulverizacao, MetasAlarmePulverizacao, MetasIndicadorPulverizacao,
                ParametroTipoAplicacaoPulverizacao, IndicadoresPulverizacao, SensoresPulverizacao, ComandoPulverizacao>
            servicoControlador)
    : CommandHandler<AlterarComandoControlador<ComandoPulverizacaoPonteH>, AvisosControlador>
{
    /// <summary>
    /// Fixes this handler to the H-bridge controller type; its byte value becomes part of the
    /// device identity below.
    /// </summary>
    private const IdentidadeTipoControladorPulverizacao IdentidadeTipoControlador =
        IdentidadeTipoControladorPulverizacao.PonteH;


    public async Task<AvisosControlador> Handle(
        AlterarComandoControlador<ComandoPulverizacaoPonteH> request,
        EventPublisher eventPublisher, CancellationToken cancellationToken)
    {
        // The same physical device can hold controllers of several types, so the identity pairs
        // the device with the spray application and the H-bridge type byte.
        IdentidadeDispositivoControlando identidadeDispositivoControlando =
            new(request.IdentidadeDispositivo,
                new IdentidadeTipoControlador(FabricaIdentidadeTipoAplicacao.Pulverizacao,
                    (byte)IdentidadeTipoControlador));

        // Restaurar is used here only as an existence check, so a missing controller is reported
        // before any change is attempted.
        if (await
                servicoControlador.Repositorio.Restaurar(identidadeDispositivoControlando, cancellationToken).NoSync() == null)
            return AvisosControlador.ControladorEspecificoNaoEncontrado;


        // The conversion keeps only LitrosPorHectare from the message.
        ComandoPulverizacao comando = request.Comando.CriarModelo();
        var evento = 
            await servicoControlador.AlterarComando(identidadeDispositivoControlando, comando, cancellationToken).NoSync();

        // Compared with static Equals, so any outcome other than a correct change, null included,
        // publishes no event.
        if (Equals(evento, Framework.Modelo.AlteracaoRealizada.Corretamente))
        {
            // The event carries the original message rather than the domain model, so subscribers
            // see the command exactly as it was requested.
            ComandoControladorAlterado<ComandoPulverizacaoPonteH> alteracao = new(identidadeDispositivoControlando,
                request.Comando);
            eventPublisher.Publish(alteracao);
        }

        // Every outcome, including failures from AlterarComando, reaches the caller as controller
        // warnings.
        return evento.CriarAvisosControlador();
    }
}
