/*
 * The precise position sensor component plus two queries, one by component identity and one for
 * all such sensors of a microcontroller, each answered with the value or AvisosComponentes.
 */
using Solribex.Dominio.Mensagens.ModuloCapacidade.Dados;

namespace Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloBasico.SensoresPosicaoPreciso;

public sealed record SensorPosicaoPreciso(IdentidadeComponente Identidade) : Componente(Identidade);

public sealed record ObterSensorPosicaoPreciso(IdentidadeDispositivo Solicitante, IdentidadeComponente Identidade)
    : Query<Result<SensorPosicaoPreciso, AvisosComponentes>>;

public sealed record ObterTodosSensoresPosicaoPreciso(IdentidadeDispositivo Solicitante, IdentidadeMicrocontrolador IdentidadeMicrocontrolador)
    : Query<Result<SensorPosicaoPreciso[], AvisosComponentes>>;
