/*
 * Empty classes that serve as type arguments of spraying services.
 */
namespace Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Sensores;

public sealed class MetasSensorPulverizacao;

public sealed class SensoresPulverizacao;
