/*
 * Builds an immutable container with four singletons for spraying. The controller repository and
 * the controller service are closed over the spraying type arguments, and the other two are the
 * specific-controller factory and the manual transistor service. Because the repository is a
 * singleton, the controller service and the factory share one instance. The controllers that
 * Inicializar saves are therefore the ones the factory later changes.
 */
using Solribex.Infraestrutura.Dependency;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Alarmes;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Indicadores;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Sensores;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.TiposAplicacao;
using Solribex.Maquina.Controladores.Modelo.AgregadoControladores;
using Solribex.Maquina.Controladores.Modelo.AgregadoControladoresEspecificos;

namespace Solribex.Maquina.Controladores.Modelo.Pulverizacao.DependencyInversion;

/// <summary>
/// Container that registers the spraying model: the running controllers, their services and the
/// specific controller factory.
/// </summary>
public sealed class ControladorModeloPulverizacao : ImmutableContainerBuilder
{
    public ControladorModeloPulverizacao() : base(GetRegistrations().WithAbstractions())
    {
    }

    private static IEnumerable<ContainerRegistration> GetRegistrations()
    {
        // The seven type arguments must match exactly those in the factory's constructor
        // parameter. Each distinct argument list is a distinct closed type, and a different list
        // would not be the instance the factory receives.
        yield return CreateSingleton<RepositorioControlador<MetasSensorPulverizacao, MetasAlarmePulverizacao, MetasIndicadorPulverizacao, ParametroTipoAplicacaoPulverizacao, IndicadoresPulverizacao, SensoresPulverizacao, ComandoPulverizacao>>();
        yield return CreateSingleton<ServicoControlador<MetasSensorPulverizacao, MetasAlarmePulverizacao, MetasIndicadorPulverizacao, ParametroTipoAplicacaoPulverizacao, IndicadoresPulverizacao, SensoresPulverizacao, ComandoPulverizacao>>();
        yield return CreateSingleton<ServicoControladorEspecificoPulverizacaoFabrica>();
        // The service keeps its last command in a property, so as a singleton it holds one manual
        // command shared by every user of the container.
        yield return CreateSingleton<ServicoControladorPulverizacaoTransistorManual>();
    }
}
