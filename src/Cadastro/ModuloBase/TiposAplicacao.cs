/*
 * Application type identity compared by its code; Pulverizacao has code 1.
 */
namespace Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.TiposAplicacao;

public sealed record IdentidadeTipoAplicacao(byte Codigo);

public static class FabricaIdentidadeTipoAplicacao
{
    public static readonly IdentidadeTipoAplicacao Pulverizacao = new(1);
}
