/*
 * Holds the mutable spraying values of one running controller. It has no logic of its own;
 * ServicoControladorEspecificoPulverizacaoFabrica changes the values through the public setters.
 */
using Solribex.Maquina.Controladores.Modelo.AgregadoControladoresEspecificos.Controladores;
using Solribex.Maquina.Mensagens.ModuloControlador.TiposControlador.Dados;
using Solribex.Mathematics.Model.Dimensions;

namespace Solribex.Maquina.Controladores.Modelo.Pulverizacao;

/// <summary>
/// The spraying state of a running controller: its dose, its tank and its calibrations.
/// </summary>
public sealed class ControladorEspecificoPulverizacao(IdentidadeTipoControlador identidadeTipoControlador)
    : ControladorEspecifico(identidadeTipoControlador)
{
    public float DoseTeorica { get; set; }
    /// <summary>
    /// The factory service adds to this value on a refill and overwrites it on a set-volume
    /// command.
    /// </summary>
    public float LitrosNoTanque { get; set; }
    public float CalibracaoLitrosPorHectare { get; set; }
    public int CalibracaoTempoTotalMS { get; set; }
    public Time.Second TempoUtilizadoNaColeta { get; set; }
    public float VolumenColetadoPorBicoEmMililitro { get; set; }
    public int SecaoParaFazerColeita { get; set; }
}
