/*
 * Spraying controller type codes as bytes: PonteH 0, Transistor 1, ControladorTransistorManual 2.
 */
namespace Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.TiposControlador;

public enum IdentidadeTipoControladorPulverizacao : byte
{
    PonteH,
    Transistor,
    ControladorTransistorManual
}
