/*
 * Wraps the three registry requests for spraying controlling devices as bus messages. Obter only
 * reads, ObterOuInicializar sends the section dimensions as well, and Alterar sends a changed
 * device back. Each method builds the controlling-device identity through the same private
 * Identidade helper, from the device identity and the spraying controller type. A device reached
 * through one method therefore carries the same key as through the others. Each answer is a Result
 * holding either the device or an AvisosCadastro, except for Alterar.
 */
using Solribex.Dominio.Mensagens.ModuloCapacidade.Dados;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.DispositivosControlando;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.TiposAplicacao;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.DispositivosControlando;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.TiposAplicacao;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.TiposControlador;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosControlando.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.TiposControlador.Dados;
using Solribex.Mathematics.Model.Dimensions;

namespace Solribex.Maquina.Controladores.Modelo.AgregadoControladores.Repositorios;

/// <summary>
/// The spraying controlling devices, kept by the device registry and reached over the bus.
/// </summary>
public static class RepositorioDispositivoControlandoPulverizacao
{
    /// <summary>
    /// The solicitante travels in the message beside the target identity. Unlike
    /// ObterOuInicializar, no section dimensions are sent.
    /// </summary>
    public static Task<Result<DispositivoControlando<ParametroTipoAplicacaoPulverizacao>, AvisosCadastro>> Obter(Bus bus,
        IdentidadeDispositivo solicitante, IdentidadeDispositivo identidadeDispositivo,
        IdentidadeTipoControladorPulverizacao tipoControlador, CancellationToken cancellationToken) =>
        bus.Send(new ObterDispositivoControlandoPulverizacao(solicitante,
            Identidade(identidadeDispositivo, tipoControlador)), cancellationToken);

    public static Task<Result<DispositivoControlando<ParametroTipoAplicacaoPulverizacao>, AvisosCadastro>> ObterOuInicializar(
        Bus bus, IdentidadeDispositivo solicitante, IdentidadeDispositivo identidadeDispositivo,
        IdentidadeTipoControladorPulverizacao tipoControlador, Length.Metre[] dimensoesSecoes,
        CancellationToken cancellationToken) =>
        bus.Send(new ObterOuInicializarDispositivoControlandoPulverizacao(solicitante,
            Identidade(identidadeDispositivo, tipoControlador), dimensoesSecoes), cancellationToken);

    /// <summary>
    /// Returns only an AvisosCadastro, with no device in the answer.
    /// </summary>
    public static Task<AvisosCadastro> Alterar(Bus bus, IdentidadeDispositivo solicitante,
        DispositivoControlando<ParametroTipoAplicacaoPulverizacao> dispositivoControlando,
        CancellationToken cancellationToken) =>
        bus.Send(new AlterarDispositivoControlandoPulverizacao(solicitante, dispositivoControlando), cancellationToken);

    /// <summary>
    /// Pairs the spraying application type with the controller-type enum value cast to a byte,
    /// which keeps the low eight bits of that value. For example, a controller type whose value is
    /// 3 becomes the pair (Pulverizacao, 3).
    /// </summary>
    private static IdentidadeDispositivoControlando Identidade(IdentidadeDispositivo identidadeDispositivo,
        IdentidadeTipoControladorPulverizacao tipoControlador) =>
        new(identidadeDispositivo,
            new IdentidadeTipoControlador(FabricaIdentidadeTipoAplicacao.Pulverizacao, (byte)tipoControlador));
}
