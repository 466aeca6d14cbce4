/*
 * Reads the stored language id from LanguageService on each call and serializes it in a Language
 * object under the "language" command.
 */
using System.Text.Json.Serialization;
using GarsaTec.Models;
using GarsaTec.Services.Kvs;

namespace GarsaTec.Bridges;

public class LanguageBridge
{
    private readonly LanguageService _languageService = new LanguageService();

    public string GetLanguage()
    {
        var language = new Language
        {
            languageId = _languageService.Get()
        };

        return BridgeMessage<Language>.serialize("language", language);
    }
}
