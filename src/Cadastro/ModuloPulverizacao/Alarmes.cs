/*
 * Empty class that serves as a type argument of spraying services.
 */
namespace Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Alarmes;

public sealed class MetasAlarmePulverizacao;
