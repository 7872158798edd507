/*
 * Messages for the manual transistor controller: its dose command, a manual run command addressed
 * by device, and a record with the same run fields keyed by controlling-device identity.
 */
using Solribex.Dominio.Mensagens.ModuloCapacidade.Dados;
using Solribex.Maquina.Controladores.Mensagens.Controladores;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosControlando.Dados;
using Solribex.Mathematics.Model.Dimensions;

namespace Solribex.Maquina.Controladores.Mensagens.Pulverizacao.ControlandoPulverizacaoTransistorManual;

public sealed record ComandoPulverizacaoTransistorManual(float LitrosPorHectare);

/// <summary>
/// Tempo is in seconds as Time.Second; Program sends 10 s at power 75 with 300 pulses per minute.
/// </summary>
public sealed record ComandoPulverizacaoLitroTransistorManual(
    IdentidadeDispositivo IdentidadeDispositivo,
    bool Horario,
    bool AntiHorario,
    float Potencia,
    Time.Second Tempo,
    float PulsosPorMinutos) : Command<AvisosControlador>;

public sealed record ComandoPulverizacaoLitroTransistorManualAlterado(
    IdentidadeDispositivoControlando IdentidadeDispositivoControlando,
    bool Horario,
    bool AntiHorario,
    float Potencia,
    Time.Second Tempo,
    float PulsosPorMinutos);
