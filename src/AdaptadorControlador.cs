/*
 * Maps the model's change events and the registry's warnings to AvisosControlador, so use-case
 * handlers can always return one warnings type.
 */
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens;
using Solribex.Maquina.Controladores.Mensagens.Controladores;
using Solribex.Maquina.Controladores.Modelo.AgregadoControladores;

namespace Solribex.Maquina.Controladores.CasosDeUso;

/// <summary>
/// Extension methods that turn what the model and the device registry answer into controller
/// warnings.
/// </summary>
public static class AdaptadorControlador
{
    /// <summary>
    /// The discard arm also catches null and any other event type, so every one of them becomes
    /// FalhaNaAlteracao.
    /// </summary>
    public static AvisosControlador CriarAvisosControlador(this DomainEvent evento) =>
        evento switch
        {
            AlteracaoRealizada => AvisosControlador.Nenhum,
            ControladorInexistente => AvisosControlador.ControladorNaoExiste,
            _ => AvisosControlador.FalhaNaAlteracao
        };

    /// <summary>
    /// Only DispositivoNaoEncontrado counts as a failure; any other value yields Nenhum.
    /// </summary>
    public static AvisosControlador CriarAvisosControlador(this AvisosCadastro avisos) =>
        avisos == AvisosCadastro.DispositivoNaoEncontrado
            ? AvisosControlador.IdentidadeDispositivoInvalida
            : AvisosControlador.Nenhum;
}
