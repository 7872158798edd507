/*
 * Identity of a device under one controller type; two are equal only when both parts are equal.
 */
using Solribex.Dominio.Mensagens.ModuloCapacidade.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.TiposControlador.Dados;

namespace Solribex.Maquina.Mensagens.ModuloControlador.DispositivosControlando.Dados;

public sealed record IdentidadeDispositivoControlando(
    IdentidadeDispositivo IdentidadeDispositivo,
    IdentidadeTipoControlador IdentidadeTipoControlador);
