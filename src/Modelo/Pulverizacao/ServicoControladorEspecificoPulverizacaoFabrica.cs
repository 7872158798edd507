/*
 * Makes the spraying part of a controller and applies the spraying commands to it. Each command
 * method hands a small setter to Alterar. Alterar restores the controller from the shared
 * repository, checks that its specific part is a ControladorEspecificoPulverizacao, and runs the
 * setter on that object. A missing controller and a part of another type both give
 * ControladorInexistente; otherwise the result is AlteracaoRealizada.Corretamente. The controller
 * must have been started through ServicoControlador.Inicializar with a part made by Criar.
 */
using Solribex.Dominio.Mensagens.ModuloCapacidade.Dados;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Alarmes;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Indicadores;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Sensores;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.TiposAplicacao;
using Solribex.Maquina.Controladores.Modelo.AgregadoControladores;
using Solribex.Maquina.Controladores.Modelo.AgregadoControladoresEspecificos;
using Solribex.Maquina.Controladores.Modelo.AgregadoControladoresEspecificos.Controladores;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosControlando.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.TiposControlador.Dados;
using Solribex.Mathematics.Model.Dimensions;

namespace Solribex.Maquina.Controladores.Modelo.Pulverizacao;

/// <summary>
/// Creates the spraying specific controllers and changes the state of a running one; a device with
/// no running controller gets ControladorInexistente.
/// </summary>
public sealed class ServicoControladorEspecificoPulverizacaoFabrica(
    RepositorioControlador<MetasSensorPulverizacao, MetasAlarmePulverizacao, MetasIndicadorPulverizacao,
        ParametroTipoAplicacaoPulverizacao, IndicadoresPulverizacao, SensoresPulverizacao, ComandoPulverizacao> repositorio)
    : ServicoControladorEspecificoFabrica<MetasSensorPulverizacao, MetasAlarmePulverizacao, MetasIndicadorPulverizacao,
        ParametroTipoAplicacaoPulverizacao, IndicadoresPulverizacao, SensoresPulverizacao, ComandoPulverizacao>
{
    /// <summary>
    /// Returns a new part with every spraying value at its default, whatever controller type is
    /// given. The type identity is only stored.
    /// </summary>
    public ControladorEspecifico Criar(IdentidadeTipoControlador identidadeTipoControlador) =>
        new ControladorEspecificoPulverizacao(identidadeTipoControlador);

    public Task<DomainEvent> ComandoPulverizacaoSetDoseTeorica(IdentidadeDispositivoControlando identidade,
        float doseTeorica, CancellationToken cancellationToken) =>
        Alterar(identidade, controlador => controlador.DoseTeorica = doseTeorica, cancellationToken);

    /// <summary>
    /// Adds to the current volume: with 100 litres in the tank, refilling 500 leaves 600.
    /// </summary>
    public Task<DomainEvent> ComandoPulverizacaoAbastecerTanque(IdentidadeDispositivoControlando identidade,
        float litrosAbastecidos, CancellationToken cancellationToken) =>
        Alterar(identidade, controlador => controlador.LitrosNoTanque += litrosAbastecidos, cancellationToken);

    /// <summary>
    /// Overwrites the volume instead of adding to it: 500 litres in the tank followed by 450 leaves
    /// 450.
    /// </summary>
    public Task<DomainEvent> ComandoPulverizacaoLitrosAbastecidoNoTanqueAlterado(IdentidadeDispositivoControlando identidade,
        float litrosNoTanque, CancellationToken cancellationToken) =>
        Alterar(identidade, controlador => controlador.LitrosNoTanque = litrosNoTanque, cancellationToken);

    /// <summary>
    /// Stores both values as given, with no unit conversion: 140 and 60000 stay 140 and 60000.
    /// </summary>
    public Task<DomainEvent> ComandoCalibracaoAlterado(IdentidadeDispositivo solicitante,
        IdentidadeDispositivoControlando identidade, float litrosPorHectare, int tempoTotalMS,
        CancellationToken cancellationToken) =>
        Alterar(identidade, controlador =>
        {
            controlador.CalibracaoLitrosPorHectare = litrosPorHectare;
            controlador.CalibracaoTempoTotalMS = tempoTotalMS;
        }, cancellationToken);

    public Task<DomainEvent> ComandoPulverizacaoCalibrarPulsosFluxometroAlterado(IdentidadeDispositivoControlando identidade,
        Time.Second tempoUtilizadoNaColeta, float volumenColetadoPorBicoEmMililitro, int secaoParaFazerColeita,
        CancellationToken cancellationToken) =>
        Alterar(identidade, controlador =>
        {
            controlador.TempoUtilizadoNaColeta = tempoUtilizadoNaColeta;
            controlador.VolumenColetadoPorBicoEmMililitro = volumenColetadoPorBicoEmMililitro;
            controlador.SecaoParaFazerColeita = secaoParaFazerColeita;
        }, cancellationToken);

    /// <summary>
    /// Changes the part object that the restored controller refers to, and saves nothing
    /// afterwards. Because ControladorEspecificoPulverizacao is a class, the stored controller sees
    /// the change.
    /// </summary>
    private async Task<DomainEvent> Alterar(IdentidadeDispositivoControlando identidade,
        Action<ControladorEspecificoPulverizacao> alterar, CancellationToken cancellationToken)
    {
        var controlador = await repositorio.Restaurar(identidade, cancellationToken).NoSync();
        // One pattern test covers both failures: a null controller makes the ?. expression null,
        // which fails the type test, and a part of another type fails it too.
        if (controlador?.ControladorEspecifico is not ControladorEspecificoPulverizacao controladorPulverizacao)
            return new ControladorInexistente(identidade);
        alterar(controladorPulverizacao);
        return AlteracaoRealizada.Corretamente;
    }
}
