/*
 * Command answered with a device's applying device for spraying, or a registry warning such as
 * DispositivoNaoEncontrado.
 */
using Solribex.Dominio.Mensagens.ModuloCapacidade.Dados;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.DispositivosAplicando;

namespace Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.DispositivosAplicando;

/// <summary>
/// Solicitante is kept separate from the target device.
/// </summary>
public sealed record ObterOuInicializarDispositivoAplicandoPulverizacao(
    IdentidadeDispositivo Solicitante,
    IdentidadeDispositivo IdentidadeDispositivo) : Command<Result<DispositivoAplicando, AvisosCadastro>>;
