/*
 * Builds a self-contained test harness: each instance has its own container, registers one device
 * with three lengths and one microcontroller's components, then offers helpers that send commands
 * and queries through the bus, start the transistor controller and restore a controller by type. A
 * singleton subscriber in the same container records the command-change events it subscribes to,
 * so tests can assert on what was or wasn't published. The constructor's registrations must be in
 * place before a start request, since starting validates these components.
 */
using Microsoft.Extensions.DependencyInjection;
using Solribex.Dominio.Mensagens.ModuloCapacidade.Dados;
using Solribex.Infraestrutura.Dependency;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.TiposAplicacao;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Alarmes;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Indicadores;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Sensores;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.TiposAplicacao;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.TiposControlador;
using Solribex.Maquina.Controladores.CasosDeUso.Pulverizacao.DependencyInversion;
using Solribex.Maquina.Controladores.Mensagens.Controladores.Eventos;
using Solribex.Maquina.Controladores.Mensagens.Pulverizacao.ControlandoPulverizacaoPonteH;
using Solribex.Maquina.Controladores.Mensagens.Pulverizacao.ControlandoPulverizacaoTransistor;
using Solribex.Maquina.Controladores.Mensagens.Pulverizacao.ControlandoPulverizacaoTransistorManual;
using Solribex.Maquina.Controladores.Mensagens.Pulverizacao.Eventos;
using Solribex.Maquina.Controladores.Modelo.AgregadoControladores;
using Solribex.Maquina.Controladores.Modelo.AgregadoControladoresEspecificos;
using Solribex.Maquina.Controladores.Modelo.Pulverizacao.DependencyInversion;
using Solribex.Maquina.Embarcado.Componentes.Mensagens;
using Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloBasico.SaidasTransistor;
using Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloBasico.SensoresPosicao;
using Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloBasico.SensoresPosicaoPreciso;
using Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloFrequencia.ControladoresFluxoIncremental;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosControlando.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.TiposControlador.Dados;
using Solribex.Mathematics.Model.Dimensions;
using Solribex.Stubs;

namespace Solribex.Tests;

/// <summary>
/// The module joined as the example joins it, with a device of three sections registered and a
/// microcontroller whose components are given out of order; published events are caught.
/// </summary>
internal sealed class Modulo
{
    /// <summary>
    /// Static identities shared by every instance and compared against by the tests; device 1 is
    /// the only device the constructor registers, so any other device id is unknown.
    /// </summary>
    public static readonly IdentidadeDispositivo Dispositivo = new(1);
    public static readonly IdentidadeEletronica Eletronica = new(10);
    public static readonly IdentidadeMicrocontrolador Microcontrolador = new(100);

    /// <summary>
    /// Instance field, so each Modulo gets a fresh container and no registration or captured event
    /// carries over between tests. The last module adds the event capturer beside the other
    /// modules.
    /// </summary>
    public readonly IServiceProvider Container = ImmutableContainerBuilder.Build(new ControladorCasosDeUsoPulverizacao(),
        new ControladorModeloPulverizacao(), new ModuloCadastro(), new ModuloComponentes(), new EventosCapturados());

    public Modulo(int saidasTransistor = 5, bool sensorPreciso = false)
    {
        // Registers the device with three lengths of 4, 6 and 4 metres; the started transistor
        // controller ends up with three sections.
        Container.GetRequiredService<CadastroDispositivos>().Registrar(Dispositivo, Eletronica,
            new Length.Metre(4), new Length.Metre(6), new Length.Metre(4));
        // Position sensor 31 and flow controllers 22 and 21 go in one call; outputs and the
        // optional precise sensor follow in separate calls for the same microcontroller.
        RegistrarComponentes(new SensorPosicao(new(31)), new ControladorFluxoIncremental(new(22)),
            new ControladorFluxoIncremental(new(21)));
        // Outputs count down from 17, so the default of 5 gives ids 17, 16, 15, 14, 13. Four
        // outputs are not enough for the transistor start, which then fails validation.
        RegistrarComponentes([.. Enumerable.Range(0, saidasTransistor).Select(i => new SaidaTransistor(new(17 - i)))]);
        // The precise sensor 41 is only added on request; when present the transistor controller
        // uses it instead of sensor 31.
        if (sensorPreciso)
            RegistrarComponentes(new SensorPosicaoPreciso(new(41)));
    }

    /// <summary>
    /// Resolves the singleton capturer each time, so it is always the same list, collecting events
    /// for the life of this instance.
    /// </summary>
    public List<object> Eventos => Container.GetRequiredService<EventosCapturados.Capturador>().Eventos;

    public void RegistrarComponentes(params Componente[] componentes) =>
        Container.GetRequiredService<ComponentesMicrocontroladores>().Registrar(Microcontrolador, Eletronica, componentes);

    /// <summary>
    /// Both overloads pass CancellationToken.None, so a request sent from a test can't be
    /// cancelled.
    /// </summary>
    public Task<TResult> Send<TResult>(Command<TResult> command) =>
        Container.GetRequiredService<Bus>().Send(command, CancellationToken.None);

    public Task<TResult> Send<TResult>(Query<TResult> query) =>
        Container.GetRequiredService<Bus>().Send(query, CancellationToken.None);

    /// <summary>
    /// Uses the device identity for both identity arguments and a new Guid on every call. A repeat
    /// call without reconfigurar keeps the sections already assigned; with true they are reassigned
    /// from the components registered at that moment.
    /// </summary>
    public Task<AvisosPulverizacaoTransistor> IniciarTransistor(bool reconfigurar = false) =>
        Send(new Solribex.Maquina.Controladores.Mensagens.Controladores.IniciarControlador<AvisosPulverizacaoTransistor>(Dispositivo, Dispositivo, Guid.NewGuid(), reconfigurar));

    /// <summary>
    /// Composes the controlling-device key from the fixed device, the spraying application type and
    /// the enum value cast to a byte; Controlador restores by this same key.
    /// </summary>
    public static IdentidadeDispositivoControlando Identidade(IdentidadeTipoControladorPulverizacao tipo) =>
        new(Dispositivo, new IdentidadeTipoControlador(FabricaIdentidadeTipoAplicacao.Pulverizacao, (byte)tipo));

    public ServicoControlador<MetasSensorPulverizacao, MetasAlarmePulverizacao, MetasIndicadorPulverizacao,
        ParametroTipoAplicacaoPulverizacao, IndicadoresPulverizacao, SensoresPulverizacao, ComandoPulverizacao> ServicoControlador =>
        Container.GetRequiredService<ServicoControlador<MetasSensorPulverizacao, MetasAlarmePulverizacao,
            MetasIndicadorPulverizacao, ParametroTipoAplicacaoPulverizacao, IndicadoresPulverizacao, SensoresPulverizacao,
            ComandoPulverizacao>>();

    /// <summary>
    /// Blocks on Result to restore synchronously; gives null when no controller of that type was
    /// started, as the tests assert.
    /// </summary>
    public Controlador<MetasSensorPulverizacao, MetasAlarmePulverizacao, MetasIndicadorPulverizacao,
        ParametroTipoAplicacaoPulverizacao, IndicadoresPulverizacao, SensoresPulverizacao, ComandoPulverizacao> Controlador(
        IdentidadeTipoControladorPulverizacao tipo) =>
        ServicoControlador.Repositorio.Restaurar(Identidade(tipo), CancellationToken.None).Result;

    /// <summary>
    /// Container module that registers one Capturador as a singleton together with the interfaces
    /// it implements, so the bus finds it as subscriber for each of its event types.
    /// </summary>
    private sealed class EventosCapturados() : ImmutableContainerBuilder(new[] { CreateSingleton<Capturador>() }.WithAbstractions())
    {
        // Records five event types: three controller-command changes, the calibration change and
        // the manual litre change; other published events are not kept.
        public sealed class Capturador :
            EventSubscriber<ComandoControladorAlterado<ComandoPulverizacaoTransistor>>,
            EventSubscriber<ComandoControladorAlterado<ComandoPulverizacaoPonteH>>,
            EventSubscriber<ComandoControladorAlterado<ComandoPulverizacaoTransistorManual>>,
            EventSubscriber<ComandoCalibracaoAlterado>,
            EventSubscriber<ComandoPulverizacaoLitroTransistorManualAlterado>
        {
            public List<object> Eventos { get; } = [];

            public Task Handle(ComandoControladorAlterado<ComandoPulverizacaoTransistor> evento, CancellationToken cancellationToken) => Capturar(evento);
            public Task Handle(ComandoControladorAlterado<ComandoPulverizacaoPonteH> evento, CancellationToken cancellationToken) => Capturar(evento);
            public Task Handle(ComandoControladorAlterado<ComandoPulverizacaoTransistorManual> evento, CancellationToken cancellationToken) => Capturar(evento);
            public Task Handle(ComandoCalibracaoAlterado evento, CancellationToken cancellationToken) => Capturar(evento);
            public Task Handle(ComandoPulverizacaoLitroTransistorManualAlterado evento, CancellationToken cancellationToken) => Capturar(evento);

            /// <summary>
            /// Keeps the event object itself in arrival order and completes at once, so publishing
            /// doesn't wait on this handler.
            /// </summary>
            private Task Capturar(object evento)
            {
                Eventos.Add(evento);
                return Task.CompletedTask;
            }
        }
    }
}
