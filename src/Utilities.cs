/*
 * Turns interface keys into Castilian or Valencian text. getLocalizedMessage reads the active
 * language from GameState on every call, so a language chosen in the version chooser applies to
 * the next lookup without any reset. Both tables hold the same twenty keys.
 */
using System.Collections.Generic;

/// <summary>
/// Interface texts for the active language: codes containing "VAL" use Valencian, any other code
/// (ES, ES_DEMO, undefined...) uses Castilian.
/// </summary>
public static class Utilities
{
    /// <summary>
    /// Keys match exactly and case-sensitively with the default comparer, so "Loading" is not found
    /// and comes back as "Loading".
    /// </summary>
    static Dictionary<string, string> castellano = new Dictionary<string, string>
    {
        { "loading", "Cargando..." },
        { "Titulo_Escoje_Idioma", "Elige el idioma" },
        { "usuario", "Usuario" },
        { "conectar", "Iniciar sesión" },
        { "conectarDescr", "Inicia sesión para descargar tus libros" },
        { "salir", "Salir" },
        { "idioma", "Idioma" },
        { "cancelar", "Cancelar" },
        { "noExisteUsuario", "El usuario no existe" },
        { "noCOmprasUsuario", "No tienes compras" },
        { "siComprasUser", "Libros activados" },
        { "descargar", "Descargar" },
        { "descargar_demo", "Descargar demo" },
        { "ver_demo", "Ver demo" },
        { "comprarBtn", "Comprar" },
        { "probar", "Prueba la demo" },
        { "ir", "Ir" },
        { "no_internet", "Sin conexión a internet" },
        { "err_descarga", "Error en la descarga" },
        { "pentagramaTxt", "Pentagrama" }
    };

    static Dictionary<string, string> valenciano = new Dictionary<string, string>
    {
        { "loading", "Carregant..." },
        { "Titulo_Escoje_Idioma", "Tria l'idioma" },
        { "usuario", "Usuari" },
        { "conectar", "Iniciar sessió" },
        { "conectarDescr", "Inicia sessió per a descarregar els teus llibres" },
        { "salir", "Eixir" },
        { "idioma", "Idioma" },
        { "cancelar", "Cancel·lar" },
        { "noExisteUsuario", "L'usuari no existix" },
        { "noCOmprasUsuario", "No tens compres" },
        { "siComprasUser", "Llibres activats" },
        { "descargar", "Descarregar" },
        { "descargar_demo", "Descarregar demo" },
        { "ver_demo", "Veure demo" },
        { "comprarBtn", "Comprar" },
        { "probar", "Prova la demo" },
        { "ir", "Anar" },
        { "no_internet", "Sense connexió a internet" },
        { "err_descarga", "Error en la descàrrega" },
        { "pentagramaTxt", "Pentagrama" }
    };

    /// <summary>
    /// A key missing from the table comes back unchanged.
    /// </summary>
    public static string getLocalizedMessage(string key)
    {
        string languaje = GameState.Instance.ActiveUserLanguaje;
        // Contains is case-sensitive and matches anywhere in the code, so "VAL" and "ES_VAL" pick
        // Valencian, while "val" or a null language falls back to Castilian.
        Dictionary<string, string> messages = (languaje != null && languaje.Contains("VAL")) ? valenciano : castellano;
        string message;
        // The null test is needed because TryGetValue throws on a null key; with it, a null key
        // simply comes back as null.
        if (key != null && messages.TryGetValue(key, out message))
        {
            return message;
        }
        return key;
    }
}
