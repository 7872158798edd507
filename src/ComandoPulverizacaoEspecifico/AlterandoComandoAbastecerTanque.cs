/*
 * Handles a tank-refill command by passing the controlled device's identity and the refilled
 * litres to the spraying controller factory, then turning the change result it returns into a
 * controller warning for the caller.
 */
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Indicadores;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Sensores;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Alarmes;
using Solribex.Maquina.Controladores.Mensagens.Pulverizacao.ComandoPulverizacaoEspecifico;
using Solribex.Maquina.Controladores.Modelo.Pulverizacao;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.TiposAplicacao;
using Solribex.Maquina.Controladores.Mensagens.Controladores;

namespace Solribex.Maquina.Controladores.CasosDeUso.Pulverizacao.ComandoPulverizacaoEspecifico;

internal sealed class AlterandoComandoAbastecerTanque(ServicoControladorEspecificoPulverizacaoFabrica pulverizacaoFabrica) : 
	CommandHandler<ComandoAbastecerTanque, AvisosControlador>
{
	public async Task<AvisosControlador> Handle(ComandoAbastecerTanque request, EventPublisher eventPublisher, CancellationToken cancellationToken)
	{
		// Only AlteracaoRealizada.Corretamente maps to AvisosControlador.Nenhum, and every other
		// result becomes FalhaNaAlteracao; the static Equals compares the two enum values by value
		// after boxing.
		return Equals(await pulverizacaoFabrica.ComandoPulverizacaoAbastecerTanque(request.IdentidadeDispositivoControlando,
													request.LitrosAbastecidos, cancellationToken).NoSync(), AlteracaoRealizada.Corretamente) ? AvisosControlador.Nenhum : AvisosControlador.FalhaNaAlteracao;
	}
}
