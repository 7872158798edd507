/*
 * Dispatches by reflection: each send closes a handler interface over the message's runtime type
 * and its result type, resolves that from the container and calls its Handle.
 */
using Microsoft.Extensions.DependencyInjection;

namespace Solribex.Framework.Aplicacao.Messaging;

/// <summary>
/// Sends each message to the one handler registered for its runtime type; the events a command
/// published are then handed to every subscriber registered for their type.
/// </summary>
public sealed class Bus(IServiceProvider container)
{
    /// <summary>
    /// Events published during the handler are dispatched only after it returns, in publish order,
    /// one subscriber at a time; an exception there propagates instead of the result.
    /// </summary>
    public async Task<TResult> Send<TResult>(Command<TResult> command, CancellationToken cancellationToken)
    {
        EventosPublicados eventos = new();
        var resultado = await Handle<TResult>(typeof(CommandHandler<,>), command, eventos, cancellationToken).NoSync();
        foreach (var evento in eventos)
        {
            // Subscribers are found by the event's exact runtime type, so one registered for a
            // base type is not called.
            var tipoSubscriber = typeof(EventSubscriber<>).MakeGenericType(evento.GetType());
            foreach (var subscriber in container.GetServices(tipoSubscriber))
                await Invoke<Task>(tipoSubscriber, subscriber, evento, cancellationToken).NoSync();
        }
        return resultado;
    }

    public Task<TResult> Send<TResult>(Query<TResult> query, CancellationToken cancellationToken) =>
        Handle<TResult>(typeof(QueryHandler<,>), query, cancellationToken);

    private Task<TResult> Handle<TResult>(Type tipoHandler, object mensagem, params object[] argumentos)
    {
        // For example, IniciarControlador<AvisosControlador> becomes
        // CommandHandler<IniciarControlador<AvisosControlador>, AvisosControlador>; if none is
        // registered, GetRequiredService throws.
        var tipo = tipoHandler.MakeGenericType(mensagem.GetType(), typeof(TResult));
        return Invoke<Task<TResult>>(tipo, container.GetRequiredService(tipo), [mensagem, .. argumentos]);
    }

    /// <summary>
    /// Exceptions thrown inside Handle arrive wrapped in TargetInvocationException.
    /// </summary>
    private static T Invoke<T>(Type tipo, object handler, params object[] argumentos) =>
        (T)tipo.GetMethod("Handle")!.Invoke(handler, argumentos)!;

    private sealed class EventosPublicados : List<object>, EventPublisher
    {
        public void Publish<TEvent>(TEvent evento) => Add(evento!);
    }
}
