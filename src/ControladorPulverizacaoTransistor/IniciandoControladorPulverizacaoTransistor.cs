/*
 * Starts a transistor-driven spraying controller for a device and reports the outcome as notices.
 * The controlling-device record is loaded first; if none exists yet, one is created from the
 * section dimensions of the applying device, which is obtained or initialized beforehand. The
 * handler then checks that the record's position sensor, incremental flow controller and
 * per-section transistor outputs are assigned and can be found over the bus. If they are not, or a
 * reconfiguration is requested, it assigns components from the device's microcontroller and saves
 * the record. Finally it passes the record and a type-specific controller to the generic
 * controller service and maps that result to notices.
 */
using Solribex.Framework.Aplicacao.Messaging;
using Solribex.Dominio.Mensagens.ModuloCapacidade.Dados;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.DispositivosAplicando;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.DispositivosControlando;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Alarmes;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.DispositivosAplicando;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.DispositivosControlando;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Indicadores;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Sensores;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.TiposAplicacao;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.TiposControlador;
using Solribex.Maquina.Controladores.Modelo.AgregadoControladores.Repositorios;
using Solribex.Maquina.Controladores.Modelo.AgregadoControladoresEspecificos.Controladores;
using Solribex.Maquina.Controladores.Mensagens.Controladores;
using Solribex.Maquina.Controladores.Mensagens.Pulverizacao.ControlandoPulverizacaoTransistor;
using Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloBasico.SaidasTransistor;
using Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloBasico.SensoresPosicao;
using Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloBasico.SensoresPosicaoPreciso;
using Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloFrequencia.ControladoresFluxoIncremental;
using Solribex.Maquina.Controladores.Modelo.AgregadoControladores;
using Solribex.Maquina.Controladores.Modelo.AgregadoControladoresEspecificos;
using Solribex.Maquina.Controladores.Modelo.AgregadoDispositivosAplicando;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosControlando;
using Solribex.Mathematics.Model.Dimensions;
namespace Solribex.Maquina.Controladores.CasosDeUso.Pulverizacao.ControladorPulverizacaoTransistor;

/// <summary>
/// The primary-constructor parameters are copied into readonly fields, so the bus, factory and
/// service are shared by Handle and both private helpers for the handler's lifetime.
/// </summary>
internal sealed class IniciandoControladorPulverizacaoTransistor(
    Bus bus,
    ServicoControladorEspecificoFabrica<MetasSensorPulverizacao, MetasAlarmePulverizacao, MetasIndicadorPulverizacao, ParametroTipoAplicacaoPulverizacao, IndicadoresPulverizacao, SensoresPulverizacao, ComandoPulverizacao> fabricaControladorEspecifico,
    ServicoControlador<MetasSensorPulverizacao, MetasAlarmePulverizacao, MetasIndicadorPulverizacao, ParametroTipoAplicacaoPulverizacao, IndicadoresPulverizacao, SensoresPulverizacao, ComandoPulverizacao> servicoControlador) : CommandHandler<
        IniciarControlador<AvisosPulverizacaoTransistor>,
        AvisosPulverizacaoTransistor>
{
    private readonly ServicoControlador<MetasSensorPulverizacao, MetasAlarmePulverizacao, MetasIndicadorPulverizacao, ParametroTipoAplicacaoPulverizacao, IndicadoresPulverizacao, SensoresPulverizacao, ComandoPulverizacao> servicoControlador = servicoControlador;
    private readonly Bus bus = bus;
    private readonly ServicoControladorEspecificoFabrica<MetasSensorPulverizacao, MetasAlarmePulverizacao, MetasIndicadorPulverizacao, ParametroTipoAplicacaoPulverizacao, IndicadoresPulverizacao, SensoresPulverizacao, ComandoPulverizacao> fabricaControladorEspecifico = fabricaControladorEspecifico;

    /// <summary>
    /// Fixed controller type, used both to look up the existing controlling record and to create a
    /// new one, so both calls agree on the type.
    /// </summary>
    private const IdentidadeTipoControladorPulverizacao IdentidadeTipoControlador = IdentidadeTipoControladorPulverizacao.Transistor;

    public async Task<AvisosPulverizacaoTransistor> Handle(
        IniciarControlador<AvisosPulverizacaoTransistor> request,
        EventPublisher eventPublisher,
        CancellationToken cancellationToken)
    {
        // A successful lookup can still yield a null record when nothing is stored yet; only a
        // failed result returns early with its notices.
        var resultadoDispositivoControlando = await RepositorioDispositivoControlandoPulverizacao.Obter(bus, request.Solicitante, request.IdentidadeDispositivo, IdentidadeTipoControlador, cancellationToken).NoSync();
        if (!resultadoDispositivoControlando.TryGetValue(out var dispositivoControlando, out var avisosDispositivoControlando))
            return AdaptadorControlador.CriarAvisosControlador(avisosDispositivoControlando);

        // The applying device is fetched before any controlling record is created because its
        // sections supply the dimensions that the new record needs.
        var resultadoDispositivoAplicando = await RepositorioDispositivoAplicandoPulverizacao.ObterOuInicializar(bus, request.IdentidadeDispositivo, request.IdentidadeDispositivo, cancellationToken).NoSync();
        if (!resultadoDispositivoAplicando.TryGetValue(out var dispositivoAplicando, out var avisosDispositivoAplicando))
            return AdaptadorControlador.CriarAvisosControlador(avisosDispositivoAplicando);

        if (dispositivoControlando == null)
        {
            // One dimension per applying section is passed, so the created record has the same
            // section count; for example, three applying sections give three dimensions and three
            // controlling sections.
            var resultadoDispositivoControlandoCriado = await RepositorioDispositivoControlandoPulverizacao.ObterOuInicializar(bus, request.IdentidadeDispositivo, request.IdentidadeDispositivo, IdentidadeTipoControlador, [.. dispositivoAplicando.Secoes.Select(c => c.Dimensao)], cancellationToken).NoSync();
            if (!resultadoDispositivoControlandoCriado.TryGetValue(out dispositivoControlando, out avisosDispositivoControlando))
                return AdaptadorControlador.CriarAvisosControlador(avisosDispositivoControlando);
        }

        // If the record is still null here, execution falls through to the invalid-device-identity
        // notice at the end.
        if (dispositivoControlando != null)
        {
            var configurado = await ChecarConfiguracao(request.IdentidadeDispositivo, dispositivoControlando, cancellationToken).NoSync();
            // An explicit reconfiguration request forces component assignment even when the
            // current assignment already checks out.
            if (!configurado || request.Reconfigurar)
            {
                // With Reconfigurar set, the result is true even when Configurar returns false, so
                // the record is saved and initialization continues. Without it, a false result
                // stops with the microcontroller-validation notice and nothing is saved.
                configurado = await Configurar(request.Solicitante, dispositivoControlando, cancellationToken).NoSync() || request.Reconfigurar;
                if (configurado)
                {
                    // Any identities that Configurar wrote into the record are persisted here,
                    // before the controller service is initialized with that record.
                    await RepositorioDispositivoControlandoPulverizacao.Alterar(bus, request.Solicitante, dispositivoControlando, cancellationToken).NoSync();
                }
                else
                    return AvisosPulverizacaoTransistor.CtrValidandoMicrocontrolador;
            }

            // configurado tells the controller whether its components are fully assigned.
            // The remaining arguments are fixed timing, distance and ratio settings for this
            // controller type.
            var inicializar = await servicoControlador.Inicializar(
                request.Solicitante,
                dispositivoControlando,
                request.SessaoDoDispositivo,
                 fabricaControladorEspecifico.Criar(dispositivoControlando.Identidade.IdentidadeTipoControlador),
                new Time.Millisecond(100f),
                configurado,
                true,
                true,
                new Time.Minute(1f),
                new Time.Second(1f),
                false,
                new Length.Metre(0.2),
                new Time.Millisecond(0f),
                false,
                false,
                0.99f,
                cancellationToken).NoSync();
            // The service result is translated into this handler's notice type, so callers get the
            // same kind of value on every return path.
            return AdaptadorControlador.CriarAvisosControlador(inicializar);
        }

        return AvisosControlador.IdentidadeDispositivoInvalida;
    }

    /// <summary>
    /// Returns false at the first missing or unresolvable component, in this order: position
    /// sensor, incremental flow controller, then each section's transistor output. A record with no
    /// sections needs only the first two to pass.
    /// </summary>
    private async Task<bool> ChecarConfiguracao(IdentidadeDispositivo solicitante, DispositivoControlando<ParametroTipoAplicacaoPulverizacao> dispositivoControlando, CancellationToken cancellationToken)
    {
        if (dispositivoControlando.ComponenteTeoricoSensorPosicao.IdentidadeComponente == null)
            return false;

        // The position-sensor slot can hold either a plain or a precise sensor, so the plain
        // lookup is tried first and the precise lookup only when that fails.
        var resultadoSensorPosicao = await bus.Send(new ObterSensorPosicao(solicitante, dispositivoControlando.ComponenteTeoricoSensorPosicao.IdentidadeComponente), cancellationToken).NoSync();
        if (!resultadoSensorPosicao.TryGetValue(out var sensorPosicao, out var avisosSensorPosicao))
        {
            var resultadoSensorPosicaoPreciso = await bus.Send(new ObterSensorPosicaoPreciso(solicitante, dispositivoControlando.ComponenteTeoricoSensorPosicao.IdentidadeComponente), cancellationToken).NoSync();
            if (!resultadoSensorPosicaoPreciso.TryGetValue(out var sensorPosicaoPreciso, out var avisosSensorPosicaoPreciso))
                return false;
        }

        // The flow-controller slot is checked only after the position sensor has resolved, so a
        // missing sensor is reported without any further bus calls.
        if (dispositivoControlando.ComponenteTeorico1.IdentidadeComponente == null)
            return false;

        var resultadoControladorFluxoIncremental = await bus.Send(new ObterControladorFluxoIncremental(solicitante, dispositivoControlando.ComponenteTeorico1.IdentidadeComponente), cancellationToken).NoSync();
        if (!resultadoControladorFluxoIncremental.TryGetValue(out var controladorDeFluxoIncremental, out var avisosControladorDeFluxoIncremental))
            return false;

        // Every section must have an output identity that resolves; one unassigned or unknown
        // output makes the whole configuration count as incomplete.
        foreach (var secao in dispositivoControlando.Secoes)
        {
            if (secao.ComponenteTeorico0.IdentidadeComponente == null)
                return false;

            var resultadoSaidaTransistor = await bus.Send(new ObterSaidaTransistor(solicitante, secao.ComponenteTeorico0.IdentidadeComponente), cancellationToken).NoSync();
            if (!resultadoSaidaTransistor.TryGetValue(out var saidaTransistor, out var avisosSaidaTransistor))
                return false;
        }

        return true;
    }

    /// <summary>
    /// Picks components from the microcontroller found for the record's electronic identity and
    /// writes their identities straight into the record. Identities assigned before a later step
    /// fails remain on the record, so a false result can leave it partly changed.
    /// </summary>
    private async Task<bool> Configurar(IdentidadeDispositivo solicitante, DispositivoControlando<ParametroTipoAplicacaoPulverizacao> dispositivoControlando, CancellationToken cancellationToken)
    {
        var identidadeMicrocontrolador = await ServicoSessaoDeTrabalho.ObterMicrocontrolador(bus, solicitante, dispositivoControlando.IdentidadeEletronica, cancellationToken).NoSync();

        // Precise position sensors are preferred; the plain sensor query runs only when the
        // precise query fails or returns an empty array.
        var resultadoSensoresPosicaoPreciso = await bus.Send(new ObterTodosSensoresPosicaoPreciso(solicitante, identidadeMicrocontrolador), cancellationToken).NoSync();
        if (!resultadoSensoresPosicaoPreciso.TryGetValue(out var sensoresPosicaoPreciso, out var avisosSensoresPosicaoPreciso) || sensoresPosicaoPreciso.Length == 0)
        {
            var resultadoSensoresPosicao = await bus.Send(new ObterTodosSensoresPosicao(solicitante, null), cancellationToken).NoSync();
            if (!resultadoSensoresPosicao.TryGetValue(out var sensoresPosicao, out var avisosSensoresPosicao) || sensoresPosicao.Length == 0)
                return false;
            // The first sensor is taken in the order the query returns it, unlike flow controllers
            // and outputs, which are sorted by identity first.
            dispositivoControlando.ComponenteTeoricoSensorPosicao.IdentidadeComponente = sensoresPosicao[0].Identidade;
        }
        else
            dispositivoControlando.ComponenteTeoricoSensorPosicao.IdentidadeComponente = sensoresPosicaoPreciso[0].Identidade;

        var resultadoControladoresFluxoIncremental = await bus.Send(new ObterTodosControladoresFluxoIncremental(solicitante, identidadeMicrocontrolador), cancellationToken).NoSync();
        if (!resultadoControladoresFluxoIncremental.TryGetValue(out var controladoresFluxoIncremental, out var avisosControladoresFluxoIncremental) || controladoresFluxoIncremental.Length == 0)
            return false;
        // Sorting by identity makes the pick repeatable, so the same set of flow controllers
        // always yields the same choice.
        controladoresFluxoIncremental = [.. controladoresFluxoIncremental.OrderBy(x => x.Identidade)];
        dispositivoControlando.ComponenteTeorico1.IdentidadeComponente = controladoresFluxoIncremental[0].Identidade;

        var resultadoSaidasTransistor = await bus.Send(new ObterTodasSaidasTransistor(solicitante, identidadeMicrocontrolador), cancellationToken).NoSync();
        // Requires at least two more outputs than there are sections: index 0 goes to
        // ComponenteTeorico2, index 1 is left unassigned, and sections take indices 2 onward. For
        // example, four sections need six outputs, and the sections get sorted indices 2 to 5.
        if (!resultadoSaidasTransistor.TryGetValue(out var saidasTransistor, out var avisosSaidasTransistor) || saidasTransistor.Length < dispositivoControlando.Secoes.Count + 2)
            return false;
        // Sorting by identity keeps the assignment of outputs to sections stable across runs,
        // whatever order the query returns them in.
        saidasTransistor = [.. saidasTransistor.OrderBy(x => x.Identidade)];
        dispositivoControlando.ComponenteTeorico2.IdentidadeComponente = saidasTransistor[0].Identidade;
        for (var saidaIndex = 0; saidaIndex < dispositivoControlando.Secoes.Count; saidaIndex++)
            dispositivoControlando.Secoes[saidaIndex].ComponenteTeorico0.IdentidadeComponente = saidasTransistor[saidaIndex + 2].Identidade;

        // Success here means only that enough components existed to fill every slot; it does not
        // check the resolved identities again.
        return true;
    }
}
