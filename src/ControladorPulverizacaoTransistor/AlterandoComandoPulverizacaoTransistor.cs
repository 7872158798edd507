/*
 * Changes the spray command of a transistor spray controller. The handler builds the device
 * identity for the spray application and transistor controller type, and returns a not-found
 * warning when no such controller can be restored. Otherwise it converts the message into the
 * domain command, applies it through the shared controller service, publishes a
 * ComandoControladorAlterado event with the original message only when the change succeeded, and
 * returns the outcome as warnings.
 */
using Solribex.Framework.Aplicacao.Messaging;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.TiposAplicacao;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Alarmes;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Indicadores;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Sensores;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.TiposAplicacao;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.TiposControlador;
using Solribex.Maquina.Controladores.Modelo.AgregadoControladores;
using Solribex.Maquina.Controladores.Mensagens.Controladores;
using Solribex.Maquina.Controladores.Mensagens.Controladores.Eventos;
using Solribex.Maquina.Controladores.Mensagens.Pulverizacao.ControlandoPulverizacaoTransistor;
using Solribex.Maquina.Controladores.Mensagens.Pulverizacao.Eventos;
using Solribex.Maquina.Controladores.Modelo.AgregadoControladoresEspecificos;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosControlando.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.TiposControlador.Dados;

namespace Solribex.Maquina.Controladores.CasosDeUso.Pulverizacao.ControladorPulverizacaoTransistor;

internal sealed class
    AlterandoComandoPulverizacaoTransistor(
        ServicoControlador<MetasSensorPulverizacao, MetasAlarmePulverizacao, MetasIndicadorPulverizacao,
                ParametroTipoAplicacaoPulverizacao, IndicadoresPulverizacao, SensoresPulverizacao, ComandoPulverizacao>
            servicoControlador)
    : CommandHandler<AlterarComandoControlador<ComandoPulverizacaoTransistor>, AvisosControlador>
{
    /// <summary>
    /// Selects the transistor controller type; its byte value identifies which of the device's
    /// controllers is targeted.
    /// </summary>
    private const IdentidadeTipoControladorPulverizacao IdentidadeTipoControlador =
        IdentidadeTipoControladorPulverizacao.Transistor;

    public async Task<AvisosControlador> Handle(
        AlterarComandoControlador<ComandoPulverizacaoTransistor> request,
        EventPublisher eventPublisher, CancellationToken cancellationToken)
    {
        // Pairs the device with the spray application and the transistor type byte, so the
        // H-bridge controller on the same device is not touched.
        IdentidadeDispositivoControlando identidadeDispositivoControlando =
            new(request.IdentidadeDispositivo,
                new IdentidadeTipoControlador(FabricaIdentidadeTipoAplicacao.Pulverizacao,
                    (byte)IdentidadeTipoControlador));

        // A null restore means no transistor controller exists for this device, and the handler
        // stops before changing anything.
        if (await
                servicoControlador.Repositorio.Restaurar(identidadeDispositivoControlando, cancellationToken).NoSync() == null)
            return AvisosControlador.ControladorEspecificoNaoEncontrado;


        // Only LitrosPorHectare from the message reaches the domain command.
        ComandoPulverizacao comando = request.Comando.CriarModelo();
        var evento = await servicoControlador.AlterarComando(identidadeDispositivoControlando, comando,
            cancellationToken).NoSync();

        // Static Equals tolerates a null outcome; only a correct change leads to a published
        // event.
        if (Equals(evento, Framework.Modelo.AlteracaoRealizada.Corretamente))
        {
            // Subscribers receive the message as requested, not the converted model.
            ComandoControladorAlterado<ComandoPulverizacaoTransistor> alteracao = new(identidadeDispositivoControlando,
                request.Comando);
            eventPublisher.Publish(alteracao);
        }

        // Failures as well as success are returned to the caller as controller warnings.
        return evento.CriarAvisosControlador();
    }
}
