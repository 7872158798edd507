// Starts the spraying controller module with the registry's and the components' stand-ins, and
// sends each job through the bus.
using Microsoft.Extensions.DependencyInjection;
using Solribex.Dominio.Mensagens.ModuloCapacidade.Dados;
using Solribex.Framework.Aplicacao.Messaging;
using Solribex.Infraestrutura.Dependency;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.TiposAplicacao;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.TiposControlador;
using Solribex.Maquina.Controladores.CasosDeUso.Pulverizacao.DependencyInversion;
using Solribex.Maquina.Controladores.Mensagens.Controladores;
using Solribex.Maquina.Controladores.Mensagens.Pulverizacao;
using Solribex.Maquina.Controladores.Mensagens.Pulverizacao.ComandoPulverizacaoEspecifico;
using Solribex.Maquina.Controladores.Mensagens.Pulverizacao.ControlandoPulverizacaoPonteH;
using Solribex.Maquina.Controladores.Mensagens.Pulverizacao.ControlandoPulverizacaoTransistor;
using Solribex.Maquina.Controladores.Mensagens.Pulverizacao.ControlandoPulverizacaoTransistorManual;
using Solribex.Maquina.Controladores.Modelo.Pulverizacao.DependencyInversion;
using Solribex.Maquina.Embarcado.Componentes.Mensagens;
using Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloBasico.SaidasTransistor;
using Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloBasico.SensoresPosicao;
using Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloFrequencia.ControladoresFluxoIncremental;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosControlando.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.TiposControlador.Dados;
using Solribex.Mathematics.Model.Dimensions;
using Solribex.Stubs;

// Build joins the four builders' registrations into one provider and adds Bus itself; every
// registration is a singleton, so each resolution below gets the same instance for the container's
// lifetime.
var container = ImmutableContainerBuilder.Build(new ControladorCasosDeUsoPulverizacao(), new ControladorModeloPulverizacao(),
    new ModuloCadastro(), new ModuloComponentes());
// Bus looks handlers up in this same container, so only handlers registered by these four modules
// can answer.
var bus = container.GetRequiredService<Bus>();
var ct = CancellationToken.None;

IdentidadeDispositivo dispositivo = new(1);
IdentidadeEletronica eletronica = new(10);
// Registers device 1 with electronics 10 and three lengths of 4, 6 and 4 metres.
container.GetRequiredService<CadastroDispositivos>().Registrar(dispositivo, eletronica,
    new Length.Metre(4), new Length.Metre(6), new Length.Metre(4));
// Microcontroller 100 serves electronics 10 with seven components, identities 1 to 7: a position
// sensor, an incremental flow controller and five transistor outputs.
container.GetRequiredService<ComponentesMicrocontroladores>().Registrar(new IdentidadeMicrocontrolador(100), eletronica,
    new SensorPosicao(new(1)), new ControladorFluxoIncremental(new(2)),
    new SaidaTransistor(new(3)), new SaidaTransistor(new(4)), new SaidaTransistor(new(5)),
    new SaidaTransistor(new(6)), new SaidaTransistor(new(7)));

// Pairs device 1 with the spraying application (code 1) and controller code 1, because Transistor
// is the second member of its enum.
IdentidadeDispositivoControlando transistor = new(dispositivo,
    new IdentidadeTipoControlador(FabricaIdentidadeTipoAplicacao.Pulverizacao, (byte)IdentidadeTipoControladorPulverizacao.Transistor));

// The TAvisos argument decides which handler answers, since Bus closes CommandHandler over the
// message's runtime type; the printed text comes from AvisosPulverizacaoTransistor's ToString.
Console.WriteLine($"Iniciar transistor: {await bus.Send(new IniciarControlador<AvisosPulverizacaoTransistor>(dispositivo, dispositivo, Guid.NewGuid(), false), ct)}");
Console.WriteLine($"Alterar dose transistor: {await bus.Send(new AlterarComandoControlador<ComandoPulverizacaoTransistor>(dispositivo, new(120f)), ct)}");
// Goes through the Query overload of Send, so no events are dispatched.
Console.WriteLine($"Obter dose transistor: {Mostrar(await bus.Send(new ObterComandoControlador<ComandoPulverizacaoTransistor>(dispositivo), ct))}");
// The same start message closed over AvisosControlador reaches the H-bridge start handler instead.
Console.WriteLine($"Iniciar ponte H: {await bus.Send(new IniciarControlador<AvisosControlador>(dispositivo, dispositivo, Guid.NewGuid(), false), ct)}");
Console.WriteLine($"Alterar dose ponte H: {await bus.Send(new AlterarComandoControlador<ComandoPulverizacaoPonteH>(dispositivo, new(80f)), ct)}");
Console.WriteLine($"Obter dose ponte H: {Mostrar(await bus.Send(new ObterComandoControlador<ComandoPulverizacaoPonteH>(dispositivo), ct))}");
Console.WriteLine($"Dose teorica: {await bus.Send(new ComandoSetDoseTeorica(transistor, 150f), ct)}");
Console.WriteLine($"Abastecer tanque: {await bus.Send(new ComandoAbastecerTanque(transistor, 500f), ct)}");
Console.WriteLine($"Litros no tanque: {await bus.Send(new ComandoPulverizacaoLitrosAbastecidoNoTanque(transistor, 450f), ct)}");
// 140 litres per hectare over 60000 ms, that is one minute.
Console.WriteLine($"Calibracao: {await bus.Send(new ComandoCalibracao(dispositivo, transistor, 140f, 60000), ct)}");
// A 30 s collection of 650 mL per nozzle, taken on section 1.
Console.WriteLine($"Calibrar pulsos do fluxometro: {await bus.Send(new ComandoPulverizacaoCalibrarPulsosFluxometro(transistor, new Time.Second(30f), 650f, 1), ct)}");
// Addressed by device rather than by controlling-device identity: Horario true, AntiHorario false,
// power 75, 10 s and 300 pulses per minute.
Console.WriteLine($"Comando manual: {await bus.Send(new ComandoPulverizacaoLitroTransistorManual(dispositivo, true, false, 75f, new Time.Second(10f), 300f), ct)}");

// TryGetValue fills both outs; only the side its boolean selects is printed.
static string Mostrar<T>(Result<T, AvisosControlador> resultado) =>
    resultado.TryGetValue(out var comando, out var avisos) ? $"{comando}" : $"{avisos}";
