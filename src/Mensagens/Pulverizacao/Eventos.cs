/*
 * Calibration change record: controlling device, litres per hectare and total time as integer
 * milliseconds, where 60000 means one minute.
 */
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosControlando.Dados;

namespace Solribex.Maquina.Controladores.Mensagens.Pulverizacao.Eventos;

public sealed record ComandoCalibracaoAlterado(
    IdentidadeDispositivoControlando IdentidadeDispositivoControlando,
    float LitrosPorHectare,
    int TempoTotalMS);
