/*
 * Controller type within an application type; the spraying transistor is application code 1 with
 * code 1.
 */
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.TiposAplicacao;

namespace Solribex.Maquina.Mensagens.ModuloControlador.TiposControlador.Dados;

public sealed record IdentidadeTipoControlador(IdentidadeTipoAplicacao IdentidadeTipoAplicacao, byte Codigo);
