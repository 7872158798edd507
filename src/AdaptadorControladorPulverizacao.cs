/*
 * Extension methods that convert spray commands between the domain model ComandoPulverizacao and
 * the per-controller message types (transistor, H-bridge, manual transistor). The command handlers
 * call CriarModelo on incoming messages before passing the result to the controller service.
 */
using Solribex.Maquina.Controladores.Mensagens.Controladores;

namespace Solribex.Maquina.Controladores.CasosDeUso.Pulverizacao;

public static class AdaptadorControladorPulverizacao
{
    #region Comando

    /// <summary>
    /// Model to message: the message is built from the model's DoseProduto1 alone.
    /// </summary>
    public static Mensagens.Pulverizacao.ControlandoPulverizacaoTransistor.ComandoPulverizacaoTransistor
        CriarDadoPulverizacaoTransistor(
            this Modelo.AgregadoControladoresEspecificos.ComandoPulverizacao
                comando) =>
        new(comando.DoseProduto1);

    public static Mensagens.Pulverizacao.ControlandoPulverizacaoPonteH.ComandoPulverizacaoPonteH
        CriarDadoPulverizacaoPonteH(
            this Modelo.AgregadoControladoresEspecificos.ComandoPulverizacao
                comando) =>
        new(comando.DoseProduto1);

    /// <summary>
    /// Message to model: only LitrosPorHectare is carried into the new model, and the same holds
    /// for each CriarModelo overload below.
    /// </summary>
    public static Modelo.AgregadoControladoresEspecificos.ComandoPulverizacao CriarModelo(
        this Mensagens.Pulverizacao.ControlandoPulverizacaoPonteH.ComandoPulverizacaoPonteH
        comando) =>
        new(comando.LitrosPorHectare);

    public static Modelo.AgregadoControladoresEspecificos.ComandoPulverizacao CriarModelo(
        this Mensagens.Pulverizacao.ControlandoPulverizacaoTransistor.ComandoPulverizacaoTransistor
        comando) =>
        new(comando.LitrosPorHectare);

    public static Modelo.AgregadoControladoresEspecificos.ComandoPulverizacao CriarModelo(
        this Mensagens.Pulverizacao.ControlandoPulverizacaoTransistorManual.ComandoPulverizacaoTransistorManual
        comando) =>
        new(comando.LitrosPorHectare);

    #endregion
}
