/*
 * Sends pulverizacao domain events for a controlled device over the bus. Each method wraps its
 * data in an event and puts that event in a PublicarEventosDispositivoControlando envelope
 * addressed to the device part of the identity. It then awaits the bus send, passing the
 * cancellation token on, while the full identity travels inside the event.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Solribex.Framework.Aplicacao.Messaging;
using Solribex.Maquina.Controladores.Mensagens.Pulverizacao;
using Solribex.Maquina.Controladores.Modelo;
using Solribex.Maquina.Controladores.Modelo.Pulverizacao;
using Solribex.Maquina.Controladores.Modelo.Pulverizacao.AgregadoPulverizacao;
using Solribex.Maquina.Controladores.Modelo.PublicarMensagens;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosControlando.Dados;
using Eventos = Solribex.Maquina.Controladores.Mensagens.Pulverizacao.Eventos;
namespace Solribex.Maquina.Controladores.CasosDeUso.Pulverizacao
{
	#region eventosPublicares
	 /// <summary>
	 /// EventoPulverizacaoResultadoCalibracao
	 /// </summary>
	internal class ServicoEnvioEventosDominioControladorPulverizacao : EventoDominioControladorPulverizacao
	{
		private readonly Bus bus;

		public ServicoEnvioEventosDominioControladorPulverizacao(Bus bus)
		{
			this.bus = bus;
		}		

		/// <summary>
		/// Whatever the level passed in, this always builds the low tank volume event, since no
		/// threshold is checked here.
		/// </summary>
		public async Task EventoVolumenDeTanque(IdentidadeDispositivoControlando identidade, float nivelDoTanqueEmLitros, CancellationToken cancellationToken)
		{
			var evento = new Eventos.EventoPulverizacaoVolumenDeTanqueBaixo(identidade,nivelDoTanqueEmLitros);
			await bus.Send(new PublicarEventosDispositivoControlando(identidade.IdentidadeDispositivo,evento), cancellationToken).NoSync();		
		}

		/// <summary>
		/// The current pulses-per-litre value and the calibracaoFeita flag are sent together,
		/// whatever the flag's value.
		/// </summary>
		public async Task EventoPulverizacaoResultadoCalibracao(IdentidadeDispositivoControlando identidade, float valorAtualPulsosPorLitroControladorFluxo, bool calibracaoFeita, CancellationToken cancellationToken) 
		{
			var evento = new Eventos.EventoPulverizacaoResultadoCalibracao(identidade, valorAtualPulsosPorLitroControladorFluxo, calibracaoFeita);
			await bus.Send(new PublicarEventosDispositivoControlando(identidade.IdentidadeDispositivo, evento), cancellationToken).NoSync();
		}	
	}
	#endregion
}
