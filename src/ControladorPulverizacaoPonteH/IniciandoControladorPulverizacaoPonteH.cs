/*
 * Starts the H-bridge spraying controller through a chain of bus calls, and any failing step ends
 * the handler with a converted warning. First the controlling device is read. Then the applying
 * device is read or created. If the first read gave null, the controlling device is created from
 * the applying sections. Finally the controller service starts it. Registry warnings are converted
 * by the AvisosCadastro adapter and the service's returned event by the DomainEvent adapter. The
 * fixed settings given to Inicializar after the specific controller follow, in order, the fields
 * of ConfiguracaoControlador: a 100 ms period, automatic control and speed compensation on, 1 min
 * stabilization, 1 s response, 0.2 m anticipation and a 0.99 filter factor.
 */
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Alarmes;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Indicadores;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Sensores;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.TiposAplicacao;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.TiposControlador;
using Solribex.Maquina.Controladores.Mensagens.Controladores;
using Solribex.Maquina.Controladores.Modelo.AgregadoControladores;
using Solribex.Maquina.Controladores.Modelo.AgregadoControladores.Repositorios;
using Solribex.Maquina.Controladores.Modelo.AgregadoControladoresEspecificos;
using Solribex.Maquina.Controladores.Modelo.AgregadoDispositivosAplicando;
using Solribex.Mathematics.Model.Dimensions;

namespace Solribex.Maquina.Controladores.CasosDeUso.Pulverizacao.ControladorPulverizacaoPonteH;

/// <summary>
/// Handles the start command for the H-bridge spraying controller. It loads or creates the
/// controlling device and starts the controller; no component is assigned here, so the controller
/// starts as not configured.
/// </summary>
internal sealed class IniciandoControladorPulverizacaoPonteH(
    Bus bus,
    ServicoControladorEspecificoFabrica<MetasSensorPulverizacao, MetasAlarmePulverizacao, MetasIndicadorPulverizacao, ParametroTipoAplicacaoPulverizacao, IndicadoresPulverizacao, SensoresPulverizacao, ComandoPulverizacao> fabricaControladorEspecifico,
    ServicoControlador<MetasSensorPulverizacao, MetasAlarmePulverizacao, MetasIndicadorPulverizacao, ParametroTipoAplicacaoPulverizacao, IndicadoresPulverizacao, SensoresPulverizacao, ComandoPulverizacao> servicoControlador)
    : CommandHandler<IniciarControlador<AvisosControlador>, AvisosControlador>
{
    /// <summary>
    /// One constant feeds both the lookup and the creation, so both use code 0, PonteH.
    /// </summary>
    private const IdentidadeTipoControladorPulverizacao IdentidadeTipoControlador = IdentidadeTipoControladorPulverizacao.PonteH;

    /// <summary>
    /// Bus routes IniciarControlador&lt;AvisosControlador&gt; here; the same message with another
    /// TAvisos reaches a different handler.
    /// </summary>
    public async Task<AvisosControlador> Handle(IniciarControlador<AvisosControlador> request,
        EventPublisher eventPublisher, CancellationToken cancellationToken)
    {
        // A successful answer may still hold null, which is checked below.
        var resultadoDispositivoControlando = await RepositorioDispositivoControlandoPulverizacao.Obter(bus, request.Solicitante, request.IdentidadeDispositivo, IdentidadeTipoControlador, cancellationToken).NoSync();
        if (!resultadoDispositivoControlando.TryGetValue(out var dispositivoControlando, out var avisosDispositivoControlando))
            return avisosDispositivoControlando.CriarAvisosControlador();

        // The device is passed as both requester and target.
        var resultadoDispositivoAplicando = await RepositorioDispositivoAplicandoPulverizacao.ObterOuInicializar(bus, request.IdentidadeDispositivo, request.IdentidadeDispositivo, cancellationToken).NoSync();
        if (!resultadoDispositivoAplicando.TryGetValue(out var dispositivoAplicando, out var avisosDispositivoAplicando))
            return avisosDispositivoAplicando.CriarAvisosControlador();

        // A device with no controlling device of this type gets one, a section per applying section.
        if (dispositivoControlando == null)
        {
            // The controlling sections copy the applying sections' dimensions in order; applying
            // sections of 4 m and 6 m give [4 m, 6 m].
            var resultadoDispositivoControlandoCriado = await RepositorioDispositivoControlandoPulverizacao.ObterOuInicializar(bus, request.IdentidadeDispositivo, request.IdentidadeDispositivo, IdentidadeTipoControlador, [.. dispositivoAplicando.Secoes.Select(c => c.Dimensao)], cancellationToken).NoSync();
            // Reusing the out variables replaces the null device with the created one.
            if (!resultadoDispositivoControlandoCriado.TryGetValue(out dispositivoControlando, out avisosDispositivoControlando))
                return avisosDispositivoControlando.CriarAvisosControlador();
        }

        // The same settings as the transistor start.
        var inicializar = await servicoControlador.Inicializar(
            request.Solicitante,
            dispositivoControlando,
            request.SessaoDoDispositivo,
            fabricaControladorEspecifico.Criar(dispositivoControlando.Identidade.IdentidadeTipoControlador),
            new Time.Millisecond(100f),
            false,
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
        // AlteracaoRealizada gives Nenhum, ControladorInexistente gives ControladorNaoExiste, and
        // anything else gives FalhaNaAlteracao.
        return inicializar.CriarAvisosControlador();
    }
}
