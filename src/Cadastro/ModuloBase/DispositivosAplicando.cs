/*
 * Records describing an applying device as a list of sections, each holding one length in metres.
 */
using Solribex.Mathematics.Model.Dimensions;

namespace Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.DispositivosAplicando;

public sealed record DispositivoAplicando(IReadOnlyList<SecaoDispositivoAplicando> Secoes);

public sealed record SecaoDispositivoAplicando(Length.Metre Dimensao);
