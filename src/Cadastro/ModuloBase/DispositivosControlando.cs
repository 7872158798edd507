using Solribex.Maquina.Embarcado.Componentes.Mensagens;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosControlando.Dados;
using Solribex.Mathematics.Model.Dimensions;

namespace Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.DispositivosControlando;

/// <summary>
/// A device as one controller type drives it, with the components assigned to it.
/// </summary>
public sealed class DispositivoControlando<TParametro>(
    IdentidadeDispositivoControlando identidade,
    IdentidadeEletronica identidadeEletronica,
    List<SecaoDispositivoControlando> secoes)
{
    public IdentidadeDispositivoControlando Identidade { get; } = identidade;
    public IdentidadeEletronica IdentidadeEletronica { get; } = identidadeEletronica;
    public ComponenteTeorico ComponenteTeoricoSensorPosicao { get; } = new();
    public ComponenteTeorico ComponenteTeorico1 { get; } = new();
    public ComponenteTeorico ComponenteTeorico2 { get; } = new();
    public List<SecaoDispositivoControlando> Secoes { get; } = secoes;
}

public sealed class SecaoDispositivoControlando(Length.Metre dimensao)
{
    public Length.Metre Dimensao { get; } = dimensao;
    public ComponenteTeorico ComponenteTeorico0 { get; } = new();
}

/// <summary>
/// A place for a component; null until one is assigned.
/// </summary>
public sealed class ComponenteTeorico
{
    public IdentidadeComponente IdentidadeComponente { get; set; }
}
