/*
 * The transistor output component plus two queries, one for an output by identity and one for all
 * outputs of a microcontroller, each answered with the value or AvisosComponentes.
 */
using Solribex.Dominio.Mensagens.ModuloCapacidade.Dados;

namespace Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloBasico.SaidasTransistor;

public sealed record SaidaTransistor(IdentidadeComponente Identidade) : Componente(Identidade);

public sealed record ObterSaidaTransistor(IdentidadeDispositivo Solicitante, IdentidadeComponente Identidade)
    : Query<Result<SaidaTransistor, AvisosComponentes>>;

public sealed record ObterTodasSaidasTransistor(IdentidadeDispositivo Solicitante, IdentidadeMicrocontrolador IdentidadeMicrocontrolador)
    : Query<Result<SaidaTransistor[], AvisosComponentes>>;
