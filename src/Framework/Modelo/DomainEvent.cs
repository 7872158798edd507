namespace Solribex.Framework.Modelo;

/// <summary>
/// What the model answers to a change; compared by value.
/// </summary>
public abstract record DomainEvent;

public sealed record AlteracaoRealizada : DomainEvent
{
    public static readonly AlteracaoRealizada Corretamente = new();
}
