/*
 * Handles the litre command for the manual transistor controller. It sends the clockwise,
 * anticlockwise, power, time and pulses-per-minute values to the specific manual transistor
 * service. Only when that service reports AlteracaoRealizada.Corretamente does it publish an event
 * carrying the same values and a device identity built for the pulverizacao application and the
 * manual transistor type. The service result is mapped to warnings and returned whether or not the
 * event was sent.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Solribex.Framework.Aplicacao.Messaging;

using Solribex.Maquina.Cadastro.DominioControlador.Mensagens;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.TiposAplicacao;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.TiposControlador;
using Solribex.Framework.Modelo;
using Solribex.Maquina.Mensagens.ModuloControlador.TiposControlador.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosControlando.Dados;

using Solribex.Maquina.Controladores.Modelo.Pulverizacao;
using Solribex.Maquina.Controladores.Mensagens.Controladores;
using MensagemPulveriza = Solribex.Maquina.Controladores.Mensagens.Pulverizacao.ControlandoPulverizacaoTransistorManual;

namespace Solribex.Maquina.Controladores.CasosDeUso.Pulverizacao.ControladorPulverizacaoTransistorManual
{
	internal sealed class AlterandoComandoPulverizacaoLitroTransistorManual : CommandHandler<MensagemPulveriza.ComandoPulverizacaoLitroTransistorManual, AvisosControlador>
	{
		 /// <summary>
		 /// The byte cast used when building the controller type identity keeps only the enum's low
		 /// eight bits.
		 /// </summary>
		 const IdentidadeTipoControladorPulverizacao IdentidadeTipoControlador = IdentidadeTipoControladorPulverizacao.ControladorTransistorManual;

		private readonly ServicoControladorPulverizacaoTransistorManual servicoControladorEspecifico;

		public AlterandoComandoPulverizacaoLitroTransistorManual(ServicoControladorPulverizacaoTransistorManual servicoControladorEspecifico)
		{
			this.servicoControladorEspecifico = servicoControladorEspecifico;
		}

		public async Task<AvisosControlador> Handle(MensagemPulveriza.ComandoPulverizacaoLitroTransistorManual request, EventPublisher eventPublisher, CancellationToken cancellationToken)
		{   		
			// The identity is only used by the event below; the service call itself receives no
			// device identity.
			var identidadeDispositivoControlando = new IdentidadeDispositivoControlando(request.IdentidadeDispositivo, new IdentidadeTipoControlador(FabricaIdentidadeTipoAplicacao.Pulverizacao, (byte)IdentidadeTipoControlador));	

			var ret = await servicoControladorEspecifico.ComandoControladorManualAlterado(
				request.Horario,
				request.AntiHorario,
				request.Potencia,
				request.Tempo,
				request.PulsosPorMinutos,
				cancellationToken).NoSync();

			// The result is compared by value with Corretamente, so any other result skips the
			// event but still reaches the caller as warnings.
			if(object.Equals(ret, AlteracaoRealizada.Corretamente)) {

				var evento = new MensagemPulveriza.ComandoPulverizacaoLitroTransistorManualAlterado(
					identidadeDispositivoControlando,
					request.Horario,
					request.AntiHorario,
					request.Potencia,
					request.Tempo,
					request.PulsosPorMinutos);
				
				eventPublisher.Publish(evento);
			}
			return AdaptadorControlador.CriarAvisosControlador(ret);
		}
	}

}
