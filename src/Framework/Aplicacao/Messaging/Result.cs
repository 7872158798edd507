/*
 * Holds either a value or warnings; it is filled by implicit conversion from either type and read
 * back with TryGetValue.
 */
namespace Solribex.Framework.Aplicacao.Messaging;

/// <summary>
/// Either the answer's value or the warnings that stood in its way.
/// </summary>
public readonly struct Result<TValue, TAvisos>
{
    private readonly bool temValor;
    private readonly TValue valor;
    private readonly TAvisos avisos;

    private Result(bool temValor, TValue valor, TAvisos avisos)
    {
        this.temValor = temValor;
        this.valor = valor;
        this.avisos = avisos;
    }

    public static implicit operator Result<TValue, TAvisos>(TValue valor) => new(true, valor, default);

    public static implicit operator Result<TValue, TAvisos>(TAvisos avisos) => new(false, default, avisos);

    /// <summary>
    /// Both outs are always set, the unused one to its default; a default Result reports no value
    /// and default warnings, such as Nenhum.
    /// </summary>
    public bool TryGetValue(out TValue value, out TAvisos avisos)
    {
        value = valor;
        avisos = this.avisos;
        return temValor;
    }
}
