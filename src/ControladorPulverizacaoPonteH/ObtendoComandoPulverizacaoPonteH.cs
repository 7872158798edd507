/*
 * Answers a query for an H-bridge spraying controller's current command. It builds the
 * controlled-device identity from the requested device, the spraying application and the H-bridge
 * controller type. It restores that controller from the repository and has the adapter turn the
 * controller's stored command into H-bridge data. If no controller is found, the caller gets a
 * ControladorNaoExiste warning in the result instead of data.
 */
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.TiposControlador;
using Solribex.Maquina.Controladores.Mensagens.Pulverizacao.ControlandoPulverizacaoPonteH;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Indicadores;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Sensores;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Alarmes;
using Solribex.Maquina.Controladores.Modelo.AgregadoControladores;
using Solribex.Maquina.Controladores.Mensagens.Controladores;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosControlando.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.TiposControlador.Dados;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.TiposAplicacao;
using Solribex.Maquina.Controladores.Modelo.AgregadoControladoresEspecificos;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.TiposAplicacao;

namespace Solribex.Maquina.Controladores.CasosDeUso.Pulverizacao.ControladorPulverizacaoPonteH;

internal sealed class ObtendoComandoPulverizacaoPonteH(RepositorioControlador<MetasSensorPulverizacao, MetasAlarmePulverizacao,
	MetasIndicadorPulverizacao, ParametroTipoAplicacaoPulverizacao,
	IndicadoresPulverizacao, SensoresPulverizacao, 
	ComandoPulverizacao> repositorioControlador) : 
	QueryHandler<ObterComandoControlador<ComandoPulverizacaoPonteH>, Result<ComandoPulverizacaoPonteH, AvisosControlador>>
{
	/// <summary>
	/// The controller type is fixed here, so this handler only looks up H-bridge controllers; the
	/// enum is narrowed to a byte when the type identity is built.
	/// </summary>
	private const IdentidadeTipoControladorPulverizacao IdentidadeTipoControlador = IdentidadeTipoControladorPulverizacao.PonteH;

    public async Task<Result<ComandoPulverizacaoPonteH, AvisosControlador>> Handle(ObterComandoControlador<ComandoPulverizacaoPonteH> request, CancellationToken cancellationToken)
	{
		// The lookup key combines the requested device with a type identity made of the spraying
		// application and the H-bridge type byte.
		var identidadeDispositivoControlando = new IdentidadeDispositivoControlando(request.IdentidadeDispositivo,
											new IdentidadeTipoControlador(FabricaIdentidadeTipoAplicacao.Pulverizacao, (byte)IdentidadeTipoControlador));
		var controlador = await repositorioControlador.Restaurar(identidadeDispositivoControlando, cancellationToken).NoSync();
		// A null restore means no controller is stored under this identity; the warning goes back
		// through the result instead of an exception.
		if (controlador == null)
			return AvisosControlador.ControladorNaoExiste;
		// The aggregate's stored spraying command is converted into the H-bridge shape this query
		// returns.
		return AdaptadorControladorPulverizacao.CriarDadoPulverizacaoPonteH(controlador.Comando.Comando);
	}
}
