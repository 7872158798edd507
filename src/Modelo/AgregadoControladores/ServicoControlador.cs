/*
 * Holds the controller-level operations over the shared RepositorioControlador. Inicializar
 * bundles the control settings into a ConfiguracaoControlador, builds a controller and saves it,
 * replacing any controller under the same Identidade. AlterarComando later restores that
 * controller by identity and replaces its command. Both report through a DomainEvent:
 * ControladorInexistente when no controller is saved for the identity,
 * AlteracaoRealizada.Corretamente otherwise. Inicializar must therefore run for an identity before
 * its command can change.
 */
using Solribex.Dominio.Mensagens.ModuloCapacidade.Dados;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.DispositivosControlando;
using Solribex.Maquina.Controladores.Modelo.AgregadoControladoresEspecificos.Controladores;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosControlando.Dados;
using Solribex.Mathematics.Model.Dimensions;

namespace Solribex.Maquina.Controladores.Modelo.AgregadoControladores;

/// <summary>
/// Starts controllers and changes their command.
/// </summary>
public sealed class ServicoControlador<TMetasSensor, TMetasAlarme, TMetasIndicador, TParametro, TIndicadores, TSensores, TComando>(
    RepositorioControlador<TMetasSensor, TMetasAlarme, TMetasIndicador, TParametro, TIndicadores, TSensores, TComando> repositorio)
{
    public RepositorioControlador<TMetasSensor, TMetasAlarme, TMetasIndicador, TParametro, TIndicadores, TSensores, TComando> Repositorio { get; } = repositorio;

    /// <summary>
    /// Changes the restored controller directly, without calling Salvar again. The new command is
    /// target-typed, so the TComando value is wrapped into the controller's command type.
    /// </summary>
    public async Task<DomainEvent> AlterarComando(IdentidadeDispositivoControlando identidade, TComando comando,
        CancellationToken cancellationToken)
    {
        var controlador = await Repositorio.Restaurar(identidade, cancellationToken).NoSync();
        if (controlador == null)
            return new ControladorInexistente(identidade);
        controlador.Comando = new(comando);
        return AlteracaoRealizada.Corretamente;
    }

    /// <summary>
    /// Creates the controller of the controlling device, replacing a running one.
    /// </summary>
    public async Task<DomainEvent> Inicializar(
        IdentidadeDispositivo solicitante,
        DispositivoControlando<TParametro> dispositivoControlando,
        Guid sessaoDoDispositivo,
        ControladorEspecifico controladorEspecifico,
        Time.Millisecond periodoControle,
        bool configurado,
        bool controleAutomatico,
        bool compensarVelocidade,
        Time.Minute tempoEstabilizacao,
        Time.Second tempoResposta,
        bool compensarCurva,
        Length.Metre distanciaAntecipacao,
        Time.Millisecond atrasoAcionamento,
        bool inverterSaida,
        bool simulacao,
        float fatorFiltro,
        CancellationToken cancellationToken)
    {
        // The settings are passed positionally in the method's own parameter order, so
        // ConfiguracaoControlador's parameter order must match. Swapping two bool or two Time
        // parameters would still compile.
        ConfiguracaoControlador configuracao = new(periodoControle, configurado, controleAutomatico, compensarVelocidade,
            tempoEstabilizacao, tempoResposta, compensarCurva, distanciaAntecipacao, atrasoAcionamento, inverterSaida,
            simulacao, fatorFiltro);
        // Saving replaces the earlier entry for the identity. Spraying state held by the old
        // specific part (dose, tank, calibrations) is lost unless the same ControladorEspecifico
        // instance is passed in again.
        await Repositorio.Salvar(new(dispositivoControlando, sessaoDoDispositivo, controladorEspecifico, configuracao),
            cancellationToken).NoSync();
        return AlteracaoRealizada.Corretamente;
    }
}
