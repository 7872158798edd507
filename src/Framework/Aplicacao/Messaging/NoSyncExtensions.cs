/*
 * Shorthands for ConfigureAwait(false), so code after the await may resume off the captured
 * synchronization context.
 */
using System.Runtime.CompilerServices;

namespace Solribex.Framework.Aplicacao.Messaging;

public static class NoSyncExtensions
{
    public static ConfiguredTaskAwaitable NoSync(this Task task) => task.ConfigureAwait(false);

    public static ConfiguredTaskAwaitable<T> NoSync<T>(this Task<T> task) => task.ConfigureAwait(false);
}
