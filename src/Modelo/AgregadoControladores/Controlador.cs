/*
 * Holds a running controller's state: the controlling device it drives, the session it started in,
 * its specific controller, a fixed configuration and a replaceable command. Controlador is generic
 * over seven types, but only TParametro and TComando appear in its members; the other five shape
 * none of them.
 */
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.DispositivosControlando;
using Solribex.Maquina.Controladores.Modelo.AgregadoControladoresEspecificos.Controladores;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosControlando.Dados;
using Solribex.Mathematics.Model.Dimensions;

namespace Solribex.Maquina.Controladores.Modelo.AgregadoControladores;

/// <summary>
/// A running controller of one controlling device: its specific controller, the settings it was
/// started with and its current command.
/// </summary>
public sealed class Controlador<TMetasSensor, TMetasAlarme, TMetasIndicador, TParametro, TIndicadores, TSensores, TComando>(
    DispositivoControlando<TParametro> dispositivo,
    Guid sessaoDoDispositivo,
    ControladorEspecifico controladorEspecifico,
    ConfiguracaoControlador configuracao)
{
    /// <summary>
    /// Read from Dispositivo each time, so it can never differ from the device's own identity.
    /// </summary>
    public IdentidadeDispositivoControlando Identidade => Dispositivo.Identidade;
    public DispositivoControlando<TParametro> Dispositivo { get; } = dispositivo;
    public Guid SessaoDoDispositivo { get; } = sessaoDoDispositivo;
    public ControladorEspecifico ControladorEspecifico { get; } = controladorEspecifico;
    public ConfiguracaoControlador Configuracao { get; } = configuracao;
    /// <summary>
    /// Starts out wrapping default(TComando), which is null for record commands such as
    /// ComandoPulverizacaoTransistor, and is replaced whole by assigning a new wrapper.
    /// </summary>
    public ComandoControlador<TComando> Comando { get; set; } = new(default);
}

public sealed record ComandoControlador<TComando>(TComando Comando);

/// <summary>
/// An immutable record, and Configuracao has no setter, so changing a setting means building a new
/// instance.
/// </summary>
public sealed record ConfiguracaoControlador(
    Time.Millisecond PeriodoControle,
    bool Configurado,
    bool ControleAutomatico,
    bool CompensarVelocidade,
    Time.Minute TempoEstabilizacao,
    Time.Second TempoResposta,
    bool CompensarCurva,
    Length.Metre DistanciaAntecipacao,
    Time.Millisecond AtrasoAcionamento,
    bool InverterSaida,
    bool Simulacao,
    float FatorFiltro);

/// <summary>
/// The model's answer when no controller runs for the identity.
/// </summary>
public sealed record ControladorInexistente(IdentidadeDispositivoControlando Identidade) : DomainEvent;
