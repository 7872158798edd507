/*
 * Registers the spray use-case handlers in an immutable dependency container. Each handler is
 * created as a singleton and also exposed through its abstractions, so the messaging layer can
 * resolve it by the handler interface it implements.
 */
using Solribex.Infraestrutura.Dependency;
using Solribex.Maquina.Controladores.CasosDeUso.Pulverizacao.ControladorPulverizacaoPonteH;
using Solribex.Maquina.Controladores.CasosDeUso.Pulverizacao.ControladorPulverizacaoTransistor;
using Solribex.Maquina.Controladores.CasosDeUso.Pulverizacao.ControladorPulverizacaoTransistorManual;
using Solribex.Maquina.Controladores.CasosDeUso.Pulverizacao.ComandoPulverizacaoEspecifico;
using Solribex.Maquina.Controladores.Mensagens.Pulverizacao;
using Solribex.Maquina.Controladores.Mensagens.Pulverizacao.ComandoPulverizacaoEspecifico;
using Solribex.Maquina.Controladores.Modelo.Pulverizacao;


namespace Solribex.Maquina.Controladores.CasosDeUso.Pulverizacao.DependencyInversion;

public sealed class ControladorCasosDeUsoPulverizacao : ImmutableContainerBuilder
{
    /// <summary>
    /// The registrations are passed to the base class with WithAbstractions, so each handler can be
    /// resolved through the interfaces it implements as well as its concrete type.
    /// </summary>
    public ControladorCasosDeUsoPulverizacao() : base(GetRegistrations().WithAbstractions())
    {
    }

    /// <summary>
    /// Yields registrations lazily; adding a handler for a new spray command means adding one line
    /// here.
    /// </summary>
    private static IEnumerable<ContainerRegistration> GetRegistrations()
    {
        // Start-up handlers for the two automatic controller types.
        yield return CreateSingleton<IniciandoControladorPulverizacaoPonteH>();
        yield return CreateSingleton<IniciandoControladorPulverizacaoTransistor>();
        
        // Change and read handlers for the H-bridge and transistor spray commands.
        yield return CreateSingleton<AlterandoComandoPulverizacaoPonteH>();
        yield return CreateSingleton<AlterandoComandoPulverizacaoTransistor>();
        yield return CreateSingleton<ObtendoComandoPulverizacaoPonteH>();
        yield return CreateSingleton<ObtendoComandoPulverizacaoTransistor>();

        // Calibration, flowmeter pulse, tank level and manual transistor command handlers.
        yield return CreateSingleton<AlterandoComandoCalibracao>();
        yield return CreateSingleton<AlterandoComandoCalibrarPulsosFluxometro>();
        yield return CreateSingleton<AlterandoComandoLitrosAbastecidoNoTanque>();
        yield return CreateSingleton<AlterandoComandoPulverizacaoTransistorManual>();
        yield return CreateSingleton<AlterandoComandoPulverizacaoLitroTransistorManual>();
        
        yield return CreateSingleton<AlterandoComandoSetDoseTeorica>();

        // Singletons share one instance across all requests, so these handlers must not keep
        // per-request state in fields.
        yield return CreateSingleton<AlterandoComandoAbastecerTanque>();
    }
}
