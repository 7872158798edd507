/*
 * Sends one bus command, ObterOuInicializarDispositivoAplicandoPulverizacao, for a device's
 * spraying applying device. The answer is either that device or an AvisosCadastro.
 */
using Solribex.Dominio.Mensagens.ModuloCapacidade.Dados;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.DispositivosAplicando;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.DispositivosAplicando;

namespace Solribex.Maquina.Controladores.Modelo.AgregadoDispositivosAplicando;

/// <summary>
/// The spraying applying devices, kept by the device registry and reached over the bus.
/// </summary>
public static class RepositorioDispositivoAplicandoPulverizacao
{
    /// <summary>
    /// Unlike the controlling-device variant, it takes no controller type and no section
    /// dimensions, only the device identity.
    /// </summary>
    public static Task<Result<DispositivoAplicando, AvisosCadastro>> ObterOuInicializar(Bus bus,
        IdentidadeDispositivo solicitante, IdentidadeDispositivo identidadeDispositivo,
        CancellationToken cancellationToken) =>
        bus.Send(new ObterOuInicializarDispositivoAplicandoPulverizacao(solicitante, identidadeDispositivo),
            cancellationToken);
}
