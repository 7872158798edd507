/*
 * Checks rules and failure paths of the spraying controllers, each test on a fresh Modulo:
 * requests with no controller started, an unknown device, too few transistor outputs, the choice
 * of position sensor, reconfiguration, and lookup across controller types. Since every test builds
 * its own container, their order doesn't matter.
 */
using Solribex.Dominio.Mensagens.ModuloCapacidade.Dados;
using Solribex.Maquina.Controladores.Mensagens.Controladores;
using Solribex.Maquina.Controladores.Mensagens.Pulverizacao;
using Solribex.Maquina.Controladores.Mensagens.Pulverizacao.ComandoPulverizacaoEspecifico;
using Solribex.Maquina.Controladores.Mensagens.Pulverizacao.ControlandoPulverizacaoPonteH;
using Solribex.Maquina.Controladores.Mensagens.Pulverizacao.ControlandoPulverizacaoTransistor;
using Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloBasico.SaidasTransistor;
using static Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.TiposControlador.IdentidadeTipoControladorPulverizacao;

namespace Solribex.Tests;

/// <summary>
/// The rules and error paths the jobs rest on.
/// </summary>
public sealed class RegrasTests
{
    [Fact]
    public async Task SemControladorIniciado_CadaJobAvisaENadaEPublicado()
    {
        // No controller is started, so each request below is expected to answer with a warning.
        Modulo modulo = new();
        var transistor = Modulo.Identidade(Transistor);

        Assert.Equal(AvisosControlador.ControladorEspecificoNaoEncontrado,
            await modulo.Send(new AlterarComandoControlador<ComandoPulverizacaoTransistor>(Modulo.Dispositivo, new(1f))));
        Assert.Equal(AvisosControlador.ControladorEspecificoNaoEncontrado,
            await modulo.Send(new AlterarComandoControlador<ComandoPulverizacaoPonteH>(Modulo.Dispositivo, new(1f))));
        // A read returns a result whose TryGetValue gives false plus the warning; the H-bridge
        // read reports a missing controller while the transistor read reports another warning for
        // the same state.
        Assert.False((await modulo.Send(new ObterComandoControlador<ComandoPulverizacaoPonteH>(Modulo.Dispositivo)))
            .TryGetValue(out _, out var avisosPonteH));
        Assert.Equal(AvisosControlador.ControladorNaoExiste, avisosPonteH);
        Assert.False((await modulo.Send(new ObterComandoControlador<ComandoPulverizacaoTransistor>(Modulo.Dispositivo)))
            .TryGetValue(out _, out var avisosTransistor));
        Assert.Equal(AvisosControlador.ControladorComButaoLigarInativadoNoTeclado, avisosTransistor);
        Assert.Equal(AvisosControlador.ControladorNaoExiste,
            await modulo.Send(new ComandoCalibracao(Modulo.Dispositivo, transistor, 1f, 1)));
        // These two commands address the controller by its typed key instead of by device, and the
        // expected answer is a generic failure rather than a not-found warning.
        Assert.Equal(AvisosControlador.FalhaNaAlteracao, await modulo.Send(new ComandoSetDoseTeorica(transistor, 1f)));
        Assert.Equal(AvisosControlador.FalhaNaAlteracao, await modulo.Send(new ComandoAbastecerTanque(transistor, 1f)));
        // None of the failed requests publishes an event, so the capturer's list stays empty.
        Assert.Empty(modulo.Eventos);
    }

    [Fact]
    public async Task IniciarTransistor_DispositivoDesconhecido()
    {
        Modulo modulo = new();
        // Id 99 was never registered, unlike Modulo.Dispositivo with id 1.
        IdentidadeDispositivo desconhecido = new(99);

        Assert.Equal(AvisosControlador.IdentidadeDispositivoInvalida,
            await modulo.Send(new IniciarControlador<AvisosPulverizacaoTransistor>(desconhecido, desconhecido, Guid.NewGuid(), false)));
    }

    [Fact]
    public async Task IniciarTransistor_SaidasAMenosQueSecoesMaisDuas()
    {
        // With four outputs the start stops at microcontroller validation and no controller is
        // stored, so Controlador gives null; the default five passes.
        Modulo modulo = new(saidasTransistor: 4);

        Assert.Equal(AvisosPulverizacaoTransistor.CtrValidandoMicrocontrolador, await modulo.IniciarTransistor());
        Assert.Null(modulo.Controlador(Transistor));
    }

    [Fact]
    public async Task IniciarTransistor_SensorPrecisoTemPreferencia()
    {
        Modulo modulo = new(sensorPreciso: true);

        await modulo.IniciarTransistor();

        // Sensors 31 and 41 are both registered, and the expected 41 shows the precise sensor is
        // chosen.
        Assert.Equal(41, modulo.Controlador(Transistor).Dispositivo.ComponenteTeoricoSensorPosicao.IdentidadeComponente.Valor);
    }

    [Fact]
    public async Task IniciarTransistor_DispositivoConfiguradoSoMudaComReconfigurar()
    {
        Modulo modulo = new();
        await modulo.IniciarTransistor();
        // Outputs 12 and 11 are added after the first start, leaving 11 through 17 registered.
        modulo.RegistrarComponentes(new SaidaTransistor(new(12)), new SaidaTransistor(new(11)));
        int[] Saidas() => [.. modulo.Controlador(Transistor).Dispositivo.Secoes.Select(s => s.ComponenteTeorico0.IdentidadeComponente.Valor)];

        // A second start without reconfigurar keeps the sections on 15, 16, 17 despite the new
        // outputs.
        Assert.Equal(AvisosControlador.Nenhum, await modulo.IniciarTransistor());
        Assert.Equal([15, 16, 17], Saidas());

        // With reconfigurar the sections move to 13, 14, 15; in both assignments the two lowest
        // output ids are left out of the sections.
        Assert.Equal(AvisosControlador.Nenhum, await modulo.IniciarTransistor(reconfigurar: true));
        Assert.Equal([13, 14, 15], Saidas());
    }

    [Fact]
    public async Task ControladorIniciadoNumTipo_NaoEAchadoNoutro()
    {
        Modulo modulo = new();
        // The controller is started only as transistor, so H-bridge requests, both the write and
        // the read, must not find it.
        await modulo.IniciarTransistor();

        Assert.Equal(AvisosControlador.ControladorEspecificoNaoEncontrado,
            await modulo.Send(new AlterarComandoControlador<ComandoPulverizacaoPonteH>(Modulo.Dispositivo, new(1f))));
        Assert.False((await modulo.Send(new ObterComandoControlador<ComandoPulverizacaoPonteH>(Modulo.Dispositivo)))
            .TryGetValue(out _, out _));
    }
}
