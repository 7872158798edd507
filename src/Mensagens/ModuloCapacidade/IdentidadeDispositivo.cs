/*
 * Device identity, a record compared by its integer value.
 */
namespace Solribex.Dominio.Mensagens.ModuloCapacidade.Dados;

public sealed record IdentidadeDispositivo(int Valor);
