/*
 * The H-bridge controller's command, holding a dose in litres per hectare.
 */
namespace Solribex.Maquina.Controladores.Mensagens.Pulverizacao.ControlandoPulverizacaoPonteH;

public sealed record ComandoPulverizacaoPonteH(float LitrosPorHectare);
