/*
 * Empty classes that serve as type arguments of spraying services.
 */
namespace Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Indicadores;

public sealed class MetasIndicadorPulverizacao;

public sealed class IndicadoresPulverizacao;
