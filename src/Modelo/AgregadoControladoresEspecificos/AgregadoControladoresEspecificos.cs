/*
 * Declares the spraying command value and the factory contract that makes the type-specific part
 * of a controller from a controller-type identity.
 */
using Solribex.Maquina.Controladores.Modelo.AgregadoControladoresEspecificos.Controladores;
using Solribex.Maquina.Mensagens.ModuloControlador.TiposControlador.Dados;

namespace Solribex.Maquina.Controladores.Modelo.AgregadoControladoresEspecificos;

public readonly record struct ComandoPulverizacao(float DoseProduto1);

public interface ServicoControladorEspecificoFabrica<TMetasSensor, TMetasAlarme, TMetasIndicador, TParametro, TIndicadores, TSensores, TComando>
{
    ControladorEspecifico Criar(IdentidadeTipoControlador identidadeTipoControlador);
}
