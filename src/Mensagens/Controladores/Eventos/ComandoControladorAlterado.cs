/*
 * Event record pairing a controlling device's identity with its new command of type TComando.
 */
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosControlando.Dados;

namespace Solribex.Maquina.Controladores.Mensagens.Controladores.Eventos;

public sealed record ComandoControladorAlterado<TComando>(
    IdentidadeDispositivoControlando IdentidadeDispositivoControlando,
    TComando Comando);
