/*
 * Keeps running controllers in a concurrent dictionary keyed by the identity of their controlling
 * device. Salvar stores a controller under its own Identidade, replacing any controller already
 * there. Restaurar looks one up by that key. Both finish at once and hand back completed tasks.
 */
using System.Collections.Concurrent;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosControlando.Dados;

namespace Solribex.Maquina.Controladores.Modelo.AgregadoControladores;

/// <summary>
/// Keeps the running controllers in memory by the identity of their controlling device.
/// </summary>
public sealed class RepositorioControlador<TMetasSensor, TMetasAlarme, TMetasIndicador, TParametro, TIndicadores, TSensores, TComando>
{
    private readonly ConcurrentDictionary<IdentidadeDispositivoControlando,
        Controlador<TMetasSensor, TMetasAlarme, TMetasIndicador, TParametro, TIndicadores, TSensores, TComando>> controladores = new();

    /// <summary>
    /// Gives the default value when nothing was saved under the identity, and callers test the
    /// result against null. The cancellation token is not consulted.
    /// </summary>
    public Task<Controlador<TMetasSensor, TMetasAlarme, TMetasIndicador, TParametro, TIndicadores, TSensores, TComando>> Restaurar(
        IdentidadeDispositivoControlando identidade, CancellationToken cancellationToken) =>
        Task.FromResult(controladores.GetValueOrDefault(identidade));

    public Task Salvar(
        Controlador<TMetasSensor, TMetasAlarme, TMetasIndicador, TParametro, TIndicadores, TSensores, TComando> controlador,
        CancellationToken cancellationToken)
    {
        controladores[controlador.Identidade] = controlador;
        return Task.CompletedTask;
    }
}
