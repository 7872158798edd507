// Stand-in for the device registry, the module that keeps the machine's devices: it holds the
// devices that its caller registers, their applying and controlling devices, in memory.
using Solribex.Dominio.Mensagens.ModuloCapacidade.Dados;
using Solribex.Infraestrutura.Dependency;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.DispositivosAplicando;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.DispositivosControlando;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.DispositivosAplicando;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.DispositivosControlando;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.TiposAplicacao;
using Solribex.Maquina.Embarcado.Componentes.Mensagens;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosControlando.Dados;
using Solribex.Mathematics.Model.Dimensions;
using DispositivoControlandoPulverizacao = Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.DispositivosControlando.DispositivoControlando<Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.TiposAplicacao.ParametroTipoAplicacaoPulverizacao>;

namespace Solribex.Stubs;

public sealed class ModuloCadastro() : ImmutableContainerBuilder(new[] { CreateSingleton<CadastroDispositivos>() }.WithAbstractions());

public sealed class CadastroDispositivos :
    QueryHandler<ObterDispositivoControlandoPulverizacao, Result<DispositivoControlandoPulverizacao, AvisosCadastro>>,
    CommandHandler<ObterOuInicializarDispositivoControlandoPulverizacao, Result<DispositivoControlandoPulverizacao, AvisosCadastro>>,
    CommandHandler<AlterarDispositivoControlandoPulverizacao, AvisosCadastro>,
    CommandHandler<ObterOuInicializarDispositivoAplicandoPulverizacao, Result<DispositivoAplicando, AvisosCadastro>>
{
    private readonly Dictionary<IdentidadeDispositivo, (IdentidadeEletronica Eletronica, Length.Metre[] Secoes)> dispositivos = [];
    private readonly Dictionary<IdentidadeDispositivo, DispositivoAplicando> aplicando = [];
    private readonly Dictionary<IdentidadeDispositivoControlando, DispositivoControlandoPulverizacao> controlando = [];

    public void Registrar(IdentidadeDispositivo dispositivo, IdentidadeEletronica eletronica, params Length.Metre[] secoes) =>
        dispositivos[dispositivo] = (eletronica, secoes);

    public Task<Result<DispositivoControlandoPulverizacao, AvisosCadastro>> Handle(
        ObterDispositivoControlandoPulverizacao request, CancellationToken cancellationToken) =>
        Task.FromResult(dispositivos.ContainsKey(request.Identidade.IdentidadeDispositivo)
            ? controlando.GetValueOrDefault(request.Identidade)
            : (Result<DispositivoControlandoPulverizacao, AvisosCadastro>)AvisosCadastro.DispositivoNaoEncontrado);

    public Task<Result<DispositivoControlandoPulverizacao, AvisosCadastro>> Handle(
        ObterOuInicializarDispositivoControlandoPulverizacao request, EventPublisher eventPublisher,
        CancellationToken cancellationToken)
    {
        if (!dispositivos.TryGetValue(request.Identidade.IdentidadeDispositivo, out var dispositivo))
            return Task.FromResult<Result<DispositivoControlandoPulverizacao, AvisosCadastro>>(AvisosCadastro.DispositivoNaoEncontrado);
        if (!controlando.TryGetValue(request.Identidade, out var dispositivoControlando))
            controlando[request.Identidade] = dispositivoControlando = new(request.Identidade, dispositivo.Eletronica,
                [.. request.DimensoesSecoes.Select(dimensao => new SecaoDispositivoControlando(dimensao))]);
        return Task.FromResult<Result<DispositivoControlandoPulverizacao, AvisosCadastro>>(dispositivoControlando);
    }

    public Task<AvisosCadastro> Handle(AlterarDispositivoControlandoPulverizacao request, EventPublisher eventPublisher,
        CancellationToken cancellationToken)
    {
        if (!controlando.ContainsKey(request.DispositivoControlando.Identidade))
            return Task.FromResult(AvisosCadastro.DispositivoNaoEncontrado);
        controlando[request.DispositivoControlando.Identidade] = request.DispositivoControlando;
        return Task.FromResult(AvisosCadastro.Nenhum);
    }

    public Task<Result<DispositivoAplicando, AvisosCadastro>> Handle(ObterOuInicializarDispositivoAplicandoPulverizacao request,
        EventPublisher eventPublisher, CancellationToken cancellationToken)
    {
        if (!dispositivos.TryGetValue(request.IdentidadeDispositivo, out var dispositivo))
            return Task.FromResult<Result<DispositivoAplicando, AvisosCadastro>>(AvisosCadastro.DispositivoNaoEncontrado);
        if (!aplicando.TryGetValue(request.IdentidadeDispositivo, out var dispositivoAplicando))
            aplicando[request.IdentidadeDispositivo] = dispositivoAplicando =
                new([.. dispositivo.Secoes.Select(dimensao => new SecaoDispositivoAplicando(dimensao))]);
        return Task.FromResult<Result<DispositivoAplicando, AvisosCadastro>>(dispositivoAplicando);
    }
}
