/*
 * Commands addressed to a controlling device identity, one setting the theoretical dose and one
 * giving litres put in the tank, each answered with AvisosControlador.
 */
using Solribex.Maquina.Controladores.Mensagens.Controladores;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosControlando.Dados;

namespace Solribex.Maquina.Controladores.Mensagens.Pulverizacao.ComandoPulverizacaoEspecifico;

public sealed record ComandoAbastecerTanque(
    IdentidadeDispositivoControlando IdentidadeDispositivoControlando,
    float LitrosAbastecidos) : Command<AvisosControlador>;

public sealed record ComandoSetDoseTeorica(
    IdentidadeDispositivoControlando IdentidadeDispositivoControlando,
    float DoseTeorica) : Command<AvisosControlador>;
