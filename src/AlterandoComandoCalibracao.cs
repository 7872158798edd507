/*
 * Handles a calibration command. It asks the specific-controller factory to apply the new litres
 * per hectare and total time to the requesting device, publishes a ComandoCalibracaoAlterado event
 * when the change succeeds, and turns the resulting domain event into controller warnings for the
 * caller.
 */
using Solribex.Framework.Aplicacao.Messaging;
using Solribex.Framework.Modelo;
using Solribex.Maquina.Controladores.Mensagens.Controladores;
using Solribex.Maquina.Controladores.Mensagens.Pulverizacao;
using Solribex.Maquina.Controladores.Mensagens.Pulverizacao.ComandoPulverizacaoEspecifico;
using Solribex.Maquina.Controladores.Mensagens.Pulverizacao.Eventos;
using Solribex.Maquina.Controladores.Modelo.Pulverizacao;


namespace Solribex.Maquina.Controladores.CasosDeUso.Pulverizacao;

internal sealed class AlterandoComandoCalibracao(
    ServicoControladorEspecificoPulverizacaoFabrica fabrica)
    : CommandHandler<ComandoCalibracao, AvisosControlador>
{
    public async Task<AvisosControlador> Handle(ComandoCalibracao request,
        EventPublisher eventPublisher, CancellationToken cancellationToken)
    {
        // The factory applies the change and reports the outcome as a domain event instead of
        // throwing.
        DomainEvent evento =
            await fabrica.ComandoCalibracaoAlterado(request.Solicitante, request.IdentidadeDispositivoControlando,
                request.LitrosPorHectare, request.TempoTotalMS, cancellationToken).NoSync();

        // Uses static Equals so a null outcome is simply "not succeeded"; any other outcome
        // publishes nothing.
        if (Equals(evento, AlteracaoRealizada.Corretamente))
        {
            ComandoCalibracaoAlterado alteracao =
                new(request.IdentidadeDispositivoControlando, request.LitrosPorHectare, request.TempoTotalMS);
            eventPublisher.Publish(alteracao);
        }

        // Runs for success and failure alike, so the caller always gets the outcome mapped to
        // warnings.
        return evento.CriarAvisosControlador();
    }
}
