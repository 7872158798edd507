/*
 * Handles the tank refill command by forwarding the device identity and the litres now in the tank
 * to the pulverizacao factory service, then mapping the service's result to warnings for the
 * caller. Like the calibration handler, it leaves the EventPublisher unused and does no check on
 * the litre value before sending it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Solribex.Framework.Aplicacao.Messaging;
using Solribex.Maquina.Controladores.Modelo.Pulverizacao;
using Solribex.Maquina.Controladores.Mensagens.Controladores;
using Solribex.Maquina.Controladores.Mensagens.Pulverizacao;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.TiposControlador;
using Solribex.Framework.Modelo;

namespace Solribex.Maquina.Controladores.CasosDeUso.Pulverizacao
{
	#region CasoDeUso
	internal sealed class AlterandoComandoLitrosAbastecidoNoTanque : CommandHandler<ComandoPulverizacaoLitrosAbastecidoNoTanque, AvisosControlador>
	{
		private readonly ServicoControladorEspecificoPulverizacaoFabrica pulverizacaoFabrica;

		public AlterandoComandoLitrosAbastecidoNoTanque(ServicoControladorEspecificoPulverizacaoFabrica pulverizacaoFabrica)
		{
			this.pulverizacaoFabrica = pulverizacaoFabrica;
		}

		public async Task<AvisosControlador> Handle(ComandoPulverizacaoLitrosAbastecidoNoTanque request, EventPublisher eventPublisher, CancellationToken cancellationToken)
		{
			var ret = await pulverizacaoFabrica.ComandoPulverizacaoLitrosAbastecidoNoTanqueAlterado(
				request.IdentidadeDispositivoControlando, 
				request.LitrosNoTanque, 
				cancellationToken).NoSync();
			// Every result, successful or not, goes through the same adapter.
			return AdaptadorControlador.CriarAvisosControlador(ret);
		}
	}
	#endregion
}
