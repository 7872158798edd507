/*
 * Exercises the spraying controllers end to end. Each test sends messages through the bus of a
 * Modulo, then checks the returned AvisosControlador, the single event published and the state
 * read back from the running controller. xUnit builds a new instance of the class for each test,
 * so each test gets its own Modulo.
 */
using Microsoft.Extensions.DependencyInjection;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.TiposAplicacao;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.DispositivosControlando;
using Solribex.Maquina.Controladores.Mensagens.Controladores;
using Solribex.Maquina.Controladores.Mensagens.Controladores.Eventos;
using Solribex.Maquina.Controladores.Mensagens.Pulverizacao;
using Solribex.Maquina.Controladores.Mensagens.Pulverizacao.ComandoPulverizacaoEspecifico;
using Solribex.Maquina.Controladores.Mensagens.Pulverizacao.ControlandoPulverizacaoPonteH;
using Solribex.Maquina.Controladores.Mensagens.Pulverizacao.ControlandoPulverizacaoTransistor;
using Solribex.Maquina.Controladores.Mensagens.Pulverizacao.ControlandoPulverizacaoTransistorManual;
using Solribex.Maquina.Controladores.Mensagens.Pulverizacao.Eventos;
using Solribex.Maquina.Controladores.Modelo.Pulverizacao;
using Solribex.Mathematics.Model.Dimensions;
using static Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.TiposControlador.IdentidadeTipoControladorPulverizacao;

namespace Solribex.Tests;

/// <summary>
/// One test a job, through the bus of the joined module.
/// </summary>
public sealed class CasosDeUsoTests
{
    /// <summary>
    /// Per-test instance, so no controller or event from one test is seen by another.
    /// </summary>
    private readonly Modulo modulo = new();

    /// <summary>
    /// Reads the spraying part of the transistor controller. The cast throws InvalidCastException
    /// if that part is not a ControladorEspecificoPulverizacao.
    /// </summary>
    private ControladorEspecificoPulverizacao Especifico =>
        (ControladorEspecificoPulverizacao)modulo.Controlador(Transistor).ControladorEspecifico;

    [Fact]
    public async Task IniciarTransistor_AtribuiComponentesOrdenadosEIniciaOControlador()
    {
        Assert.Equal(AvisosControlador.Nenhum, await modulo.IniciarTransistor());

        var controlador = modulo.Controlador(Transistor);
        Assert.True(controlador.Configuracao.Configurado);
        var dispositivo = controlador.Dispositivo;
        // The expected identities fix the order in which components are assigned. The position
        // sensor gets 31, the first and second theoretical components get 21 and 13, and the
        // sections get 15, 16 and 17 in section order.
        Assert.Equal(31, dispositivo.ComponenteTeoricoSensorPosicao.IdentidadeComponente.Valor);
        Assert.Equal(21, dispositivo.ComponenteTeorico1.IdentidadeComponente.Valor);
        Assert.Equal(13, dispositivo.ComponenteTeorico2.IdentidadeComponente.Valor);
        Assert.Equal([15, 16, 17], dispositivo.Secoes.Select(secao => secao.ComponenteTeorico0.IdentidadeComponente.Valor));
        // Section widths of 4, 6 and 4 metres are compared as doubles, in the same order as the
        // section components above.
        Assert.Equal([4.0, 6.0, 4.0], dispositivo.Secoes.Select(secao => secao.Dimensao.Value));
    }

    [Fact]
    public async Task IniciarPonteH_IniciaOControladorSemConfigurar()
    {
        // The controller is started directly through IniciarControlador rather than
        // IniciarTransistor. The assertions expect the resulting PonteH controller to be
        // unconfigured yet still answer a command query.
        Assert.Equal(AvisosControlador.Nenhum,
            await modulo.Send(new IniciarControlador<AvisosControlador>(Modulo.Dispositivo, Modulo.Dispositivo, Guid.NewGuid(), false)));

        Assert.False(modulo.Controlador(PonteH).Configuracao.Configurado);
        // TryGetValue succeeding means the query gave back a command, not a warning, although this
        // test never set one.
        Assert.True((await modulo.Send(new ObterComandoControlador<ComandoPulverizacaoPonteH>(Modulo.Dispositivo)))
            .TryGetValue(out _, out _));
    }

    [Fact]
    public async Task AlterarEObterDoseTransistor()
    {
        await modulo.IniciarTransistor();
        ComandoPulverizacaoTransistor comando = new(120f);

        Assert.Equal(AvisosControlador.Nenhum,
            await modulo.Send(new AlterarComandoControlador<ComandoPulverizacaoTransistor>(Modulo.Dispositivo, comando)));

        // Assert.Single also proves that the change publishes exactly one event:
        // ComandoControladorAlterado with the transistor identity and the same command.
        Assert.Equal(new ComandoControladorAlterado<ComandoPulverizacaoTransistor>(Modulo.Identidade(Transistor), comando),
            Assert.Single(modulo.Eventos));
        Assert.True((await modulo.Send(new ObterComandoControlador<ComandoPulverizacaoTransistor>(Modulo.Dispositivo)))
            .TryGetValue(out var lido, out _));
        // Reading the command back gives a value equal to the one sent, 120.
        Assert.Equal(comando, lido);
    }

    [Fact]
    public async Task AlterarEObterDosePonteH()
    {
        await modulo.Send(new IniciarControlador<AvisosControlador>(Modulo.Dispositivo, Modulo.Dispositivo, Guid.NewGuid(), false));
        ComandoPulverizacaoPonteH comando = new(80f);

        Assert.Equal(AvisosControlador.Nenhum,
            await modulo.Send(new AlterarComandoControlador<ComandoPulverizacaoPonteH>(Modulo.Dispositivo, comando)));

        Assert.Equal(new ComandoControladorAlterado<ComandoPulverizacaoPonteH>(Modulo.Identidade(PonteH), comando),
            Assert.Single(modulo.Eventos));
        Assert.True((await modulo.Send(new ObterComandoControlador<ComandoPulverizacaoPonteH>(Modulo.Dispositivo)))
            .TryGetValue(out var lido, out _));
        Assert.Equal(comando, lido);
    }

    [Fact]
    public async Task AlterarDoseTransistorManual()
    {
        var fabrica = modulo.Container.GetRequiredService<ServicoControladorEspecificoPulverizacaoFabrica>();
        var identidade = Modulo.Identidade(ControladorTransistorManual);
        // Sets up the manual transistor controller directly through ServicoControlador, with a
        // part from the factory and no bus message. The positional arguments follow Inicializar's
        // order, for example a 100 ms period, configurado false, 0.2 m anticipation and a filter
        // factor of 0.99.
        await modulo.ServicoControlador.Inicializar(Modulo.Dispositivo,
            new DispositivoControlando<ParametroTipoAplicacaoPulverizacao>(identidade, Modulo.Eletronica, []), Guid.NewGuid(),
            fabrica.Criar(identidade.IdentidadeTipoControlador), new Time.Millisecond(100f), false, true, true,
            new Time.Minute(1f), new Time.Second(1f), false, new Length.Metre(0.2), new Time.Millisecond(0f), false, false,
            0.99f, CancellationToken.None);
        ComandoPulverizacaoTransistorManual comando = new(60f);

        Assert.Equal(AvisosControlador.Nenhum,
            await modulo.Send(new AlterarComandoControlador<ComandoPulverizacaoTransistorManual>(Modulo.Dispositivo, comando)));

        Assert.Equal(new ComandoControladorAlterado<ComandoPulverizacaoTransistorManual>(identidade, comando),
            Assert.Single(modulo.Eventos));
        // The bus command reaches the saved controller: its command wrapper holds DoseProduto1
        // equal to 60.
        Assert.Equal(60f, modulo.Controlador(ControladorTransistorManual).Comando.Comando.DoseProduto1);
    }

    [Fact]
    public async Task ComandoLitroTransistorManual_PublicaOsValoresEnviados()
    {
        // No controller is started first, yet the manual command is accepted and its five values
        // come back unchanged in the event.
        Assert.Equal(AvisosControlador.Nenhum, await modulo.Send(
            new ComandoPulverizacaoLitroTransistorManual(Modulo.Dispositivo, true, false, 75f, new Time.Second(10f), 300f)));

        Assert.Equal(new ComandoPulverizacaoLitroTransistorManualAlterado(Modulo.Identidade(ControladorTransistorManual),
            true, false, 75f, new Time.Second(10f), 300f), Assert.Single(modulo.Eventos));
    }

    [Fact]
    public async Task Calibracao_PublicaOsValoresEnviados()
    {
        await modulo.IniciarTransistor();
        var identidade = Modulo.Identidade(Transistor);

        Assert.Equal(AvisosControlador.Nenhum,
            await modulo.Send(new ComandoCalibracao(Modulo.Dispositivo, identidade, 140f, 60000)));

        Assert.Equal(new ComandoCalibracaoAlterado(identidade, 140f, 60000), Assert.Single(modulo.Eventos));
        // The calibration is checked both in the event and on the specific part, as 140 and 60000.
        Assert.Equal((140f, 60000), (Especifico.CalibracaoLitrosPorHectare, Especifico.CalibracaoTempoTotalMS));
    }

    [Fact]
    public async Task DoseTeorica()
    {
        await modulo.IniciarTransistor();

        Assert.Equal(AvisosControlador.Nenhum, await modulo.Send(new ComandoSetDoseTeorica(Modulo.Identidade(Transistor), 150f)));

        Assert.Equal(150f, Especifico.DoseTeorica);
    }

    [Fact]
    public async Task AbastecerTanque_SomaAoQueHavia()
    {
        await modulo.IniciarTransistor();
        // Sets the tank to 100 first, so the refill of 500 must add to it and give 600.
        await modulo.Send(new ComandoPulverizacaoLitrosAbastecidoNoTanque(Modulo.Identidade(Transistor), 100f));

        Assert.Equal(AvisosControlador.Nenhum, await modulo.Send(new ComandoAbastecerTanque(Modulo.Identidade(Transistor), 500f)));

        Assert.Equal(600f, Especifico.LitrosNoTanque);
    }

    [Fact]
    public async Task LitrosNoTanque_SubstituiOQueHavia()
    {
        await modulo.IniciarTransistor();
        // Refills 500 first, so a result of 450 shows that the set command replaced the volume.
        // Adding instead would give 950.
        await modulo.Send(new ComandoAbastecerTanque(Modulo.Identidade(Transistor), 500f));

        Assert.Equal(AvisosControlador.Nenhum,
            await modulo.Send(new ComandoPulverizacaoLitrosAbastecidoNoTanque(Modulo.Identidade(Transistor), 450f)));

        Assert.Equal(450f, Especifico.LitrosNoTanque);
    }

    [Fact]
    public async Task CalibrarPulsosFluxometro()
    {
        await modulo.IniciarTransistor();

        Assert.Equal(AvisosControlador.Nenhum, await modulo.Send(
            new ComandoPulverizacaoCalibrarPulsosFluxometro(Modulo.Identidade(Transistor), new Time.Second(30f), 650f, 2)));

        // Tuples compare element by element, so one assertion checks all three stored values: 30
        // s, 650 and section 2.
        Assert.Equal((new Time.Second(30f), 650f, 2),
            (Especifico.TempoUtilizadoNaColeta, Especifico.VolumenColetadoPorBicoEmMililitro, Especifico.SecaoParaFazerColeita));
    }
}
