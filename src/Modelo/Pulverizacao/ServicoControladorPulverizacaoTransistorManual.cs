/*
 * Stores the latest manual command as one record, replaced whole on each change without any check,
 * and always reports AlteracaoRealizada.Corretamente.
 */
using Solribex.Mathematics.Model.Dimensions;

namespace Solribex.Maquina.Controladores.Modelo.Pulverizacao;

/// <summary>
/// Keeps the last manual command given to the manual transistor controller.
/// </summary>
public sealed class ServicoControladorPulverizacaoTransistorManual
{
    /// <summary>
    /// Null until the first call to ComandoControladorManualAlterado.
    /// </summary>
    public ComandoControladorManual Comando { get; private set; }

    public Task<DomainEvent> ComandoControladorManualAlterado(bool horario, bool antiHorario, float potencia,
        Time.Second tempo, float pulsosPorMinutos, CancellationToken cancellationToken)
    {
        Comando = new(horario, antiHorario, potencia, tempo, pulsosPorMinutos);
        return Task.FromResult<DomainEvent>(AlteracaoRealizada.Corretamente);
    }
}

public sealed record ComandoControladorManual(bool Horario, bool AntiHorario, float Potencia, Time.Second Tempo,
    float PulsosPorMinutos);
