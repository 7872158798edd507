/*
 * Handles a generic change-command request for the manual transistor pulverizacao controller. It
 * builds the device identity from the request's device and the fixed manual transistor controller
 * type. It then converts the request's command into the domain model through
 * AdaptadorControladorPulverizacao and asks ServicoControlador, typed with the pulverizacao
 * sensor, alarm, indicator, application and command types, to apply it. Only a result equal to
 * AlteracaoRealizada.Corretamente leads to a ComandoControladorAlterado event. That event holds
 * the original request command, not the converted model. The result is always mapped to warnings
 * for the caller.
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

using Solribex.Maquina.Controladores.Modelo.AgregadoControladores;

using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Sensores;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Alarmes;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Indicadores;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.TiposAplicacao;
using Solribex.Maquina.Controladores.Modelo.AgregadoControladoresEspecificos;

using Solribex.Maquina.Controladores.Mensagens.Controladores;
using Solribex.Maquina.Controladores.Mensagens.Controladores.Eventos;
using MensagemControlador = Solribex.Maquina.Controladores.Mensagens.Controladores;

using MensagemPulveriza = Solribex.Maquina.Controladores.Mensagens.Pulverizacao.ControlandoPulverizacaoTransistorManual;

namespace Solribex.Maquina.Controladores.CasosDeUso.Pulverizacao.ControladorPulverizacaoTransistorManual
{
	internal sealed class AlterandoComandoPulverizacaoTransistorManual : CommandHandler<MensagemControlador.AlterarComandoControlador<MensagemPulveriza.ComandoPulverizacaoTransistorManual>, AvisosControlador>
	{
		const IdentidadeTipoControladorPulverizacao IdentidadeTipoControlador = IdentidadeTipoControladorPulverizacao.ControladorTransistorManual;

		/// <summary>
		/// The type arguments tie this service to the pulverizacao types, so AlterarComando expects
		/// the ComandoPulverizacao model that the adapter produces from the message command.
		/// </summary>
		private readonly ServicoControlador<MetasSensorPulverizacao, MetasAlarmePulverizacao, MetasIndicadorPulverizacao, ParametroTipoAplicacaoPulverizacao, IndicadoresPulverizacao,SensoresPulverizacao, ComandoPulverizacao> servicoControlador;

		public AlterandoComandoPulverizacaoTransistorManual(
			ServicoControlador<MetasSensorPulverizacao, 
			MetasAlarmePulverizacao, 
			MetasIndicadorPulverizacao, 
			ParametroTipoAplicacaoPulverizacao,
			IndicadoresPulverizacao,
			SensoresPulverizacao, 
			ComandoPulverizacao> servicoControlador)
		{
			this.servicoControlador = servicoControlador;
		}

		public async Task<AvisosControlador> Handle(MensagemControlador.AlterarComandoControlador<MensagemPulveriza.ComandoPulverizacaoTransistorManual> request, EventPublisher eventPublisher, CancellationToken cancellationToken)
		{   		
			// Unlike the litre handler, this identity goes to the service as well as to the event,
			// telling the service which device and controller type to change.
			var identidadeDispositivoControlando = new IdentidadeDispositivoControlando(request.IdentidadeDispositivo, new IdentidadeTipoControlador(FabricaIdentidadeTipoAplicacao.Pulverizacao, (byte)IdentidadeTipoControlador));

			var ret = await servicoControlador.AlterarComando(
				identidadeDispositivoControlando, 
				AdaptadorControladorPulverizacao.CriarModelo(request.Comando),
				cancellationToken).NoSync();

			// Comparing by value means any result other than Corretamente, such as a rejection,
			// leaves the event unpublished.
			if(object.Equals(ret, AlteracaoRealizada.Corretamente)) {

				var evento = new ComandoControladorAlterado<MensagemPulveriza.ComandoPulverizacaoTransistorManual>(identidadeDispositivoControlando, request.Comando);
				eventPublisher.Publish(evento);
			}
			return AdaptadorControlador.CriarAvisosControlador(ret);
		}
	}
}
