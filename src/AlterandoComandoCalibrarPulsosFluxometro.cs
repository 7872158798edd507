/*
 * Handles the flowmeter pulse calibration command. It passes the device identity, the collection
 * time, the volume collected per nozzle in millilitres and the section to sample to the
 * pulverizacao factory service. The service's result is then turned into the warnings returned to
 * the caller. The received EventPublisher is not used, so this handler publishes no event itself.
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
	internal sealed class AlterandoComandoCalibrarPulsosFluxometro : CommandHandler<ComandoPulverizacaoCalibrarPulsosFluxometro, AvisosControlador>
	{	
		private readonly ServicoControladorEspecificoPulverizacaoFabrica pulverizacaoFabrica;

		public AlterandoComandoCalibrarPulsosFluxometro(ServicoControladorEspecificoPulverizacaoFabrica pulverizacaoFabrica)
		{
			this.pulverizacaoFabrica = pulverizacaoFabrica;
		}

		public async Task<AvisosControlador> Handle(ComandoPulverizacaoCalibrarPulsosFluxometro request, EventPublisher eventPublisher, CancellationToken cancellationToken)
		{
			// The request values go to the service as they arrive, with no range or null check
			// here.
			var ret  = await pulverizacaoFabrica.ComandoPulverizacaoCalibrarPulsosFluxometroAlterado(
				request.IdentidadeDispositivoControlando,
				request.TempoUtilizadoNaColeta,
				request.VolumenColetadoPorBicoEmMililitro,
				request.SecaoParaFazerColeita,
				cancellationToken).NoSync();
			return AdaptadorControlador.CriarAvisosControlador(ret);
		}
	}
	#endregion
}
