/*
 * Gathers the registrations of several builders into one Microsoft DI provider in which every type
 * is a singleton.
 */
using Microsoft.Extensions.DependencyInjection;
using Solribex.Framework.Aplicacao.Messaging;

namespace Solribex.Infraestrutura.Dependency;

/// <summary>
/// A fixed list of registrations; Build joins several of them into one container that also holds
/// the Bus.
/// </summary>
public abstract class ImmutableContainerBuilder(IEnumerable<ContainerRegistration> registrations)
{
    /// <summary>
    /// Copied at construction, so later changes to the source sequence are not seen.
    /// </summary>
    private readonly ContainerRegistration[] registrations = [.. registrations];

    protected static ContainerRegistration CreateSingleton<T>() => new(typeof(T), typeof(T));

    public static IServiceProvider Build(params ImmutableContainerBuilder[] builders)
    {
        ServiceCollection services = new();
        services.AddSingleton<Bus>();
        foreach (var registration in builders.SelectMany(builder => builder.registrations))
        {
            // A service type that differs from its implementation resolves through the
            // implementation, so both share one instance; the implementation must itself be
            // registered, which WithAbstractions ensures by prepending it.
            if (registration.ServiceType == registration.ImplementationType)
                services.AddSingleton(registration.ImplementationType);
            else
                services.AddSingleton(registration.ServiceType,
                    container => container.GetRequiredService(registration.ImplementationType));
        }
        return services.BuildServiceProvider();
    }
}
