/*
 * The incremental flow controller component and two queries, one by component identity and one for
 * all of a microcontroller's controllers, each answering the component, an array of them, or an
 * AvisosComponentes warning.
 */
using Solribex.Dominio.Mensagens.ModuloCapacidade.Dados;

namespace Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloFrequencia.ControladoresFluxoIncremental;

public sealed record ControladorFluxoIncremental(IdentidadeComponente Identidade) : Componente(Identidade);

public sealed record ObterControladorFluxoIncremental(IdentidadeDispositivo Solicitante, IdentidadeComponente Identidade)
    : Query<Result<ControladorFluxoIncremental, AvisosComponentes>>;

public sealed record ObterTodosControladoresFluxoIncremental(IdentidadeDispositivo Solicitante, IdentidadeMicrocontrolador IdentidadeMicrocontrolador)
    : Query<Result<ControladorFluxoIncremental[], AvisosComponentes>>;
