/*
 * Identities of components, microcontrollers and electronics, all records compared by their
 * integer, plus the component base type and its warnings.
 */
using Solribex.Dominio.Mensagens.ModuloCapacidade.Dados;

namespace Solribex.Maquina.Embarcado.Componentes.Mensagens;

public sealed record IdentidadeComponente(int Valor) : IComparable<IdentidadeComponente>
{
    /// <summary>
    /// Orders by Valor; a null argument throws, because outra.Valor is read directly.
    /// </summary>
    public int CompareTo(IdentidadeComponente outra) => Valor.CompareTo(outra.Valor);
}

public sealed record IdentidadeMicrocontrolador(int Valor);

public sealed record IdentidadeEletronica(int Valor);

public abstract record Componente(IdentidadeComponente Identidade);

public enum AvisosComponentes
{
    /// <summary>
    /// Nenhum is the zero value, so default warnings mean none.
    /// </summary>
    Nenhum,
    ComponenteNaoEncontrado
}

/// <summary>
/// Answers the microcontroller that serves the electronics, or null if none does.
/// </summary>
public sealed record ObterMicrocontroladorEletronica(
    IdentidadeDispositivo Solicitante,
    IdentidadeEletronica IdentidadeEletronica) : Query<IdentidadeMicrocontrolador>;
