/*
 * The position sensor component plus two queries, one by identity and one for all sensors of a
 * microcontroller, each answered with the value or AvisosComponentes.
 */
using Solribex.Dominio.Mensagens.ModuloCapacidade.Dados;

namespace Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloBasico.SensoresPosicao;

public sealed record SensorPosicao(IdentidadeComponente Identidade) : Componente(Identidade);

public sealed record ObterSensorPosicao(IdentidadeDispositivo Solicitante, IdentidadeComponente Identidade)
    : Query<Result<SensorPosicao, AvisosComponentes>>;

public sealed record ObterTodosSensoresPosicao(IdentidadeDispositivo Solicitante, IdentidadeMicrocontrolador IdentidadeMicrocontrolador)
    : Query<Result<SensorPosicao[], AvisosComponentes>>;
