using Solribex.Maquina.Mensagens.ModuloControlador.TiposControlador.Dados;

namespace Solribex.Maquina.Controladores.Modelo.AgregadoControladoresEspecificos.Controladores;

/// <summary>
/// The part of a running controller that belongs to its controller type.
/// </summary>
public abstract class ControladorEspecifico(IdentidadeTipoControlador identidadeTipoControlador)
{
    public IdentidadeTipoControlador IdentidadeTipoControlador { get; } = identidadeTipoControlador;
}
