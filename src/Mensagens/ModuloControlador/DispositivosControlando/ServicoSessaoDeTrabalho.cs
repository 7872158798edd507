using Solribex.Dominio.Mensagens.ModuloCapacidade.Dados;
using Solribex.Maquina.Embarcado.Componentes.Mensagens;

namespace Solribex.Maquina.Mensagens.ModuloControlador.DispositivosControlando;

public static class ServicoSessaoDeTrabalho
{
    /// <summary>
    /// Asks the components module which microcontroller serves the electronics; null if none.
    /// </summary>
    public static Task<IdentidadeMicrocontrolador> ObterMicrocontrolador(Bus bus, IdentidadeDispositivo solicitante,
        IdentidadeEletronica identidadeEletronica, CancellationToken cancellationToken) =>
        bus.Send(new ObterMicrocontroladorEletronica(solicitante, identidadeEletronica), cancellationToken);
}
