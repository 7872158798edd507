/*
 * Spraying commands for calibration, flowmeter pulse calibration and litres in the tank, each
 * answered with AvisosControlador.
 */
using Solribex.Dominio.Mensagens.ModuloCapacidade.Dados;
using Solribex.Maquina.Controladores.Mensagens.Controladores;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosControlando.Dados;
using Solribex.Mathematics.Model.Dimensions;

namespace Solribex.Maquina.Controladores.Mensagens.Pulverizacao;

/// <summary>
/// TempoTotalMS is integer milliseconds; 60000 is one minute.
/// </summary>
public sealed record ComandoCalibracao(
    IdentidadeDispositivo Solicitante,
    IdentidadeDispositivoControlando IdentidadeDispositivoControlando,
    float LitrosPorHectare,
    int TempoTotalMS) : Command<AvisosControlador>;

/// <summary>
/// Collection time in seconds, volume per nozzle in millilitres, and the section as an integer.
/// </summary>
public sealed record ComandoPulverizacaoCalibrarPulsosFluxometro(
    IdentidadeDispositivoControlando IdentidadeDispositivoControlando,
    Time.Second TempoUtilizadoNaColeta,
    float VolumenColetadoPorBicoEmMililitro,
    int SecaoParaFazerColeita) : Command<AvisosControlador>;

public sealed record ComandoPulverizacaoLitrosAbastecidoNoTanque(
    IdentidadeDispositivoControlando IdentidadeDispositivoControlando,
    float LitrosNoTanque) : Command<AvisosControlador>;
