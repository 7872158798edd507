namespace Solribex.Infraestrutura.Dependency;

/// <summary>
/// One single instance of ImplementationType, resolved as ServiceType.
/// </summary>
public sealed record ContainerRegistration(Type ServiceType, Type ImplementationType);

public static class ContainerRegistrationExtensions
{
    /// <summary>
    /// Adds, for each registration, the interfaces its class implements, resolved to the same
    /// single instance.
    /// </summary>
    public static IEnumerable<ContainerRegistration> WithAbstractions(this IEnumerable<ContainerRegistration> registrations) =>
        registrations.SelectMany(registration => registration.ImplementationType.GetInterfaces()
            .Select(abstraction => registration with { ServiceType = abstraction })
            .Prepend(registration));
}
