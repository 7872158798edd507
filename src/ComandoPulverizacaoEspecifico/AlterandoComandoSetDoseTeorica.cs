/*
 * Handles a theoretical-dose command by passing the controlled device's identity and the new dose
 * to the spraying controller factory, then turning the change result it returns into a controller
 * warning.
 */
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Indicadores;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Sensores;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Alarmes;
using Solribex.Maquina.Controladores.Mensagens.Pulverizacao.ComandoPulverizacaoEspecifico;
using Solribex.Maquina.Controladores.Modelo.Pulverizacao;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.TiposAplicacao;
using Solribex.Maquina.Controladores.Mensagens.Controladores;

namespace Solribex.Maquina.Controladores.CasosDeUso.Pulverizacao.ComandoPulverizacaoEspecifico;

internal sealed class AlterandoComandoSetDoseTeorica(ServicoControladorEspecificoPulverizacaoFabrica pulverizacaoFabrica) :
	CommandHandler<ComandoSetDoseTeorica, AvisosControlador>
{
	public async Task<AvisosControlador> Handle(ComandoSetDoseTeorica request, EventPublisher eventPublisher, CancellationToken cancellationToken)
	{
		// Only AlteracaoRealizada.Corretamente maps to AvisosControlador.Nenhum, and any other
		// result becomes FalhaNaAlteracao; the static Equals compares the enum values by value,
		// not by reference.
		return Equals(await pulverizacaoFabrica.ComandoPulverizacaoSetDoseTeorica(request.IdentidadeDispositivoControlando,
												request.DoseTeorica, cancellationToken).NoSync(), AlteracaoRealizada.Corretamente) ? AvisosControlador.Nenhum : AvisosControlador.FalhaNaAlteracao;
	}
}
