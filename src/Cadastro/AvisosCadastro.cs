/*
 * Registry warnings; Nenhum is the zero value, so default means none.
 */
namespace Solribex.Maquina.Cadastro.DominioControlador.Mensagens;

public enum AvisosCadastro
{
    Nenhum,
    DispositivoNaoEncontrado
}
