/*
 * Marker interfaces bind each command or query to its result type; Bus calls the handler and
 * subscriber contracts here through their Handle method by name, and only command handlers receive
 * an EventPublisher.
 */
namespace Solribex.Framework.Aplicacao.Messaging;

public interface Command<TResult>;

public interface Query<TResult>;

public interface CommandHandler<in TCommand, TResult> where TCommand : Command<TResult>
{
    Task<TResult> Handle(TCommand request, EventPublisher eventPublisher, CancellationToken cancellationToken);
}

public interface QueryHandler<in TQuery, TResult> where TQuery : Query<TResult>
{
    Task<TResult> Handle(TQuery request, CancellationToken cancellationToken);
}

public interface EventPublisher
{
    void Publish<TEvent>(TEvent evento);
}

public interface EventSubscriber<in TEvent>
{
    Task Handle(TEvent evento, CancellationToken cancellationToken);
}
