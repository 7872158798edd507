/*
 * Controller warnings and generic messages to start a controller, change its command and read that
 * command, each closed over a type argument.
 */
using Solribex.Dominio.Mensagens.ModuloCapacidade.Dados;

namespace Solribex.Maquina.Controladores.Mensagens.Controladores;

public enum AvisosControlador
{
    /// <summary>
    /// Nenhum is the zero value, which default(AvisosControlador) gives.
    /// </summary>
    Nenhum,
    FalhaNaAlteracao,
    ControladorNaoExiste,
    ControladorEspecificoNaoEncontrado,
    ControladorComButaoLigarInativadoNoTeclado,
    IdentidadeDispositivoInvalida
}

public sealed record AlterarComandoControlador<TComando>(IdentidadeDispositivo IdentidadeDispositivo, TComando Comando)
    : Command<AvisosControlador>;

public sealed record ObterComandoControlador<TComando>(IdentidadeDispositivo IdentidadeDispositivo)
    : Query<Result<TComando, AvisosControlador>>;

/// <summary>
/// TAvisos alone selects which start handler Bus resolves.
/// </summary>
public sealed record IniciarControlador<TAvisos>(
    IdentidadeDispositivo Solicitante,
    IdentidadeDispositivo IdentidadeDispositivo,
    Guid SessaoDoDispositivo,
    bool Reconfigurar) : Command<TAvisos>;
