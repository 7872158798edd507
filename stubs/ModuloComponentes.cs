// Stand-in for the microcontroller's components module: it holds, per microcontroller, the
// components and the electronics that its caller registers, in memory, and answers from them.
using Solribex.Infraestrutura.Dependency;
using Solribex.Maquina.Embarcado.Componentes.Mensagens;
using Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloBasico.SaidasTransistor;
using Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloBasico.SensoresPosicao;
using Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloBasico.SensoresPosicaoPreciso;
using Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloFrequencia.ControladoresFluxoIncremental;

namespace Solribex.Stubs;

public sealed class ModuloComponentes() : ImmutableContainerBuilder(new[] { CreateSingleton<ComponentesMicrocontroladores>() }.WithAbstractions());

public sealed class ComponentesMicrocontroladores :
    QueryHandler<ObterMicrocontroladorEletronica, IdentidadeMicrocontrolador>,
    QueryHandler<ObterSensorPosicao, Result<SensorPosicao, AvisosComponentes>>,
    QueryHandler<ObterTodosSensoresPosicao, Result<SensorPosicao[], AvisosComponentes>>,
    QueryHandler<ObterSensorPosicaoPreciso, Result<SensorPosicaoPreciso, AvisosComponentes>>,
    QueryHandler<ObterTodosSensoresPosicaoPreciso, Result<SensorPosicaoPreciso[], AvisosComponentes>>,
    QueryHandler<ObterControladorFluxoIncremental, Result<ControladorFluxoIncremental, AvisosComponentes>>,
    QueryHandler<ObterTodosControladoresFluxoIncremental, Result<ControladorFluxoIncremental[], AvisosComponentes>>,
    QueryHandler<ObterSaidaTransistor, Result<SaidaTransistor, AvisosComponentes>>,
    QueryHandler<ObterTodasSaidasTransistor, Result<SaidaTransistor[], AvisosComponentes>>
{
    private readonly Dictionary<IdentidadeEletronica, IdentidadeMicrocontrolador> eletronicas = [];
    private readonly List<(IdentidadeMicrocontrolador Microcontrolador, Componente Componente)> componentes = [];

    public void Registrar(IdentidadeMicrocontrolador microcontrolador, IdentidadeEletronica eletronica, params Componente[] novos)
    {
        eletronicas[eletronica] = microcontrolador;
        componentes.AddRange(novos.Select(componente => (microcontrolador, componente)));
    }

    public Task<IdentidadeMicrocontrolador> Handle(ObterMicrocontroladorEletronica request, CancellationToken cancellationToken) =>
        Task.FromResult(eletronicas.GetValueOrDefault(request.IdentidadeEletronica));

    public Task<Result<SensorPosicao, AvisosComponentes>> Handle(ObterSensorPosicao request, CancellationToken cancellationToken) =>
        Obter<SensorPosicao>(request.Identidade);

    public Task<Result<SensorPosicao[], AvisosComponentes>> Handle(ObterTodosSensoresPosicao request, CancellationToken cancellationToken) =>
        ObterTodos<SensorPosicao>(request.IdentidadeMicrocontrolador);

    public Task<Result<SensorPosicaoPreciso, AvisosComponentes>> Handle(ObterSensorPosicaoPreciso request, CancellationToken cancellationToken) =>
        Obter<SensorPosicaoPreciso>(request.Identidade);

    public Task<Result<SensorPosicaoPreciso[], AvisosComponentes>> Handle(ObterTodosSensoresPosicaoPreciso request, CancellationToken cancellationToken) =>
        ObterTodos<SensorPosicaoPreciso>(request.IdentidadeMicrocontrolador);

    public Task<Result<ControladorFluxoIncremental, AvisosComponentes>> Handle(ObterControladorFluxoIncremental request, CancellationToken cancellationToken) =>
        Obter<ControladorFluxoIncremental>(request.Identidade);

    public Task<Result<ControladorFluxoIncremental[], AvisosComponentes>> Handle(ObterTodosControladoresFluxoIncremental request, CancellationToken cancellationToken) =>
        ObterTodos<ControladorFluxoIncremental>(request.IdentidadeMicrocontrolador);

    public Task<Result<SaidaTransistor, AvisosComponentes>> Handle(ObterSaidaTransistor request, CancellationToken cancellationToken) =>
        Obter<SaidaTransistor>(request.Identidade);

    public Task<Result<SaidaTransistor[], AvisosComponentes>> Handle(ObterTodasSaidasTransistor request, CancellationToken cancellationToken) =>
        ObterTodos<SaidaTransistor>(request.IdentidadeMicrocontrolador);

    private Task<Result<T, AvisosComponentes>> Obter<T>(IdentidadeComponente identidade) where T : Componente
    {
        var componente = componentes.Select(c => c.Componente).OfType<T>().FirstOrDefault(c => c.Identidade == identidade);
        return Task.FromResult(componente == null
            ? (Result<T, AvisosComponentes>)AvisosComponentes.ComponenteNaoEncontrado
            : componente);
    }

    // A null microcontroller asks for the components of all of them.
    private Task<Result<T[], AvisosComponentes>> ObterTodos<T>(IdentidadeMicrocontrolador microcontrolador) =>
        Task.FromResult<Result<T[], AvisosComponentes>>(componentes
            .Where(c => microcontrolador == null || c.Microcontrolador == microcontrolador)
            .Select(c => c.Componente).OfType<T>().ToArray());
}
