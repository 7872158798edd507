using Solribex.Maquina.Controladores.Mensagens.Controladores;

namespace Solribex.Maquina.Controladores.Mensagens.Pulverizacao.ControlandoPulverizacaoTransistor;

public sealed record ComandoPulverizacaoTransistor(float LitrosPorHectare);

/// <summary>
/// The transistor start's answer: a controller warning, or, with no controller warning, that the
/// microcontroller is still being validated.
/// </summary>
public sealed record AvisosPulverizacaoTransistor(AvisosControlador? AvisosControlador)
{
    public static readonly AvisosPulverizacaoTransistor CtrValidandoMicrocontrolador = new((AvisosControlador?)null);

    public static implicit operator AvisosPulverizacaoTransistor(AvisosControlador avisos) => new(avisos);

    public override string ToString() => AvisosControlador?.ToString() ?? nameof(CtrValidandoMicrocontrolador);
}
