using Solribex.Dominio.Mensagens.ModuloCapacidade.Dados;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.DispositivosControlando;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.TiposAplicacao;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosControlando.Dados;
using Solribex.Mathematics.Model.Dimensions;

namespace Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.DispositivosControlando;

/// <summary>
/// Answers null when the device is known but has no controlling device of that type yet.
/// </summary>
public sealed record ObterDispositivoControlandoPulverizacao(
    IdentidadeDispositivo Solicitante,
    IdentidadeDispositivoControlando Identidade)
    : Query<Result<DispositivoControlando<ParametroTipoAplicacaoPulverizacao>, AvisosCadastro>>;

/// <summary>
/// Creates the controlling device, one section per dimension, when there is none.
/// </summary>
public sealed record ObterOuInicializarDispositivoControlandoPulverizacao(
    IdentidadeDispositivo Solicitante,
    IdentidadeDispositivoControlando Identidade,
    Length.Metre[] DimensoesSecoes)
    : Command<Result<DispositivoControlando<ParametroTipoAplicacaoPulverizacao>, AvisosCadastro>>;

public sealed record AlterarDispositivoControlandoPulverizacao(
    IdentidadeDispositivo Solicitante,
    DispositivoControlando<ParametroTipoAplicacaoPulverizacao> DispositivoControlando) : Command<AvisosCadastro>;
