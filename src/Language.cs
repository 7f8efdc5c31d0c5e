/*
 * Maps text ids, enum values and a few arguments to display strings in the language held by one
 * static field, and fires a "LanguageUpdated" event each time that field is assigned. Callers
 * either pass a string id to GetText, which switches on the id and then on currentlanguage, or
 * call a dedicated static method for strings that take arguments or are requested directly. Nearly
 * every nested language switch puts the english label in the same section as default, so a
 * languages value with no case of its own gets the English text. Formatted messages wrap keys and
 * numbers in rich-text color tags built by GetColoredText. Nothing is cached: each call reads
 * currentlanguage again, so the result always matches the language at the moment of the call.
 */
using UnityEngine;
using System;

/// <summary>
/// Every member is static, so text is fetched as Language.GetText(...) or Language.hold() without
/// an instance. A string already returned does not change when the language changes, so text on
/// screen has to be requested again after the "LanguageUpdated" event to show the new language.
/// </summary>
public class Language : MonoBehaviour {
    /// <summary>
    /// Backing store for currentlanguage, shared by every lookup in the class. Until something
    /// assigns it, it holds the languages value 0, whichever member that is.
    /// </summary>
    private static languages _lang;
    /// <summary>
    /// Reads return the stored value directly. Only assignments have a side effect, and the side
    /// effect is the event raised in the setter.
    /// </summary>
    public static languages currentlanguage {
        get {
            return _lang;
        }
        set {
            // The field is written before the event fires, so handlers that call GetText or any
            // other lookup here already get text in the new language. If the two lines were
            // swapped, listeners would refresh with the text of the old language.
            _lang = value;
            // Fires on every assignment, including one that sets the language that is already
            // current, so listeners also refresh when nothing changed. The event is known only by
            // this string, so listeners elsewhere have to register under exactly the same name to
            // hear it.
            EventManager.TriggerEvent( "LanguageUpdated" );
        }
    }

    /// <summary>
    /// Matches _id exactly and case-sensitively in the outer switch. For most ids, that section
    /// then switches on currentlanguage and returns the text for that language. Every section has
    /// to end in a return, because C# does not let one switch section fall through into the next.
    /// That is why each nested switch keeps its default label: without it, the end of the inner
    /// switch could be reached and the method would not compile. An id with no case, null included,
    /// reaches the outer default and yields null.
    /// </summary>
    public static string GetText( string _id ) {
        switch( _id ) {
            // Returns the same display name as "Arena_1". Stage ids are answered before any
            // language switch, so their names are identical in every language.
            case "SampleBattle":
                return "Metal Factory";

            // Stage titles: each arena id maps to one fixed title, so assigning a different
            // currentlanguage never changes these results.
            case "Demo_Arena_1":
                return "Demo Stage";
            case "Arena_1":
                return "Metal Factory";
            case "Arena_2":
                return "Whiskey in the Jar";
            case "Arena_3":
                return "Altar of Sacrifice";
            case "Arena_4":
                return "Castle Tower";
            case "Arena_5":
                return "Run trough the Jungle";
            case "Arena_6":
                return "Land of a Thousand Drinks";
            case "Arena_7":
                return "Fate of Norns";
            case "Arena_8":
                return "Space Truckin";
            // From here on, most ids follow one pattern: a nested switch on currentlanguage
            // returns one literal per language. Because english and default share a section, any
            // languages value not named in the switch gets the English text instead of null.
            case "back":
                switch( currentlanguage )
                {
                    case languages.english:
                    default:
                        return "Back";
                    case languages.italian:
                        return "Indietro";
                    case languages.spanish:
                        return "Atrás";
                    case languages.chinese:
                        return "返回";
                    case languages.japanese:
                        return "バック";
                    case languages.russian:
                        return "назад";
                }
            // Same pattern as "back". The string returned depends only on the id and on
            // currentlanguage at the moment of the call.
            case "share":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Share";
                    case languages.italian:
                        return "Condividi";
                    case languages.spanish:
                        return "Compartir";
                    case languages.chinese:
                        return "分享";
                    case languages.japanese:
                        return "シェア";
                    case languages.russian:
                        return "Поделиться";
                }
            // Like every id in this group, this one returns only from inside its nested switch.
            // The outer case section itself never reaches its end.
            case "save":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Save";
                    case languages.italian:
                        return "Salva";
                    case languages.spanish:
                        return "Salvar";
                    case languages.chinese:
                        return "保存";
                    case languages.japanese:
                        return "慊つｷﾂ";
                    case languages.russian:
                        return "Сохранить";
                }

            // The Italian text reuses the English word. Repeated strings across languages are
            // normal in this table and need no special handling.
            case "stats":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Stats";
                    case languages.italian:
                        return "Stats";
                    case languages.spanish:
                        return "Estadística";
                    case languages.chinese:
                        return "统计";
                    case languages.japanese:
                        return "統計";
                    case languages.russian:
                        return "Статc";
                }

            case "shop":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Shop";
                    case languages.italian:
                        return "Negozio";
                    case languages.spanish:
                        return "Tienda";
                    case languages.chinese:
                        return "商店";
                    case languages.japanese:
                        return "慊つｷﾂ。";
                    case languages.russian:
                        return "Магазин";
                }

            // "yes" and "no" are lowercase keys. Because the match is case-sensitive, passing
            // "Yes" or "NO" misses every case and returns null.
            case "yes":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Yes";
                    case languages.italian:
                        return "Si";
                    case languages.spanish:
                        return "Sí";
                    case languages.chinese:
                        return "是";
                    case languages.japanese:
                        return "はい。";
                    case languages.russian:
                        return "да";
                }

            // Counterpart of "yes". English, Italian and Spanish all return the same two letters,
            // while the other three languages have their own words.
            case "no":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "No";
                    case languages.italian:
                        return "No";
                    case languages.spanish:
                        return "No";
                    case languages.chinese:
                        return "否";
                    case languages.japanese:
                        return "いいえ。";
                    case languages.russian:
                        return "нет";

                }

            // Game mode labels "singleplayer", "multiplayer" and "sandbox" are separate ids, and
            // each has its own nested language switch.
            case "singleplayer":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Singleplayer";
                    case languages.italian:
                        return "Singleplayer";
                    case languages.spanish:
                        return "Un solo jugador";
                    case languages.chinese:
                        return "单人模式";
                    case languages.japanese:
                        return "シングルプレイヤー";
                    case languages.russian:
                        return "Один игрок";
                }

            case "multiplayer":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Multiplayer";
                    case languages.italian:
                        return "Multiplayer";
                    case languages.spanish:
                        return "Multijugador";
                    case languages.chinese:
                        return "多人模式";
                    case languages.japanese:
                        return "マルチプレイ";
                    case languages.russian:
                        return "Мультиплеер";
                }

            // Italian and Spanish keep the English word here, so only the Chinese, Japanese and
            // Russian texts differ from English.
            case "sandbox":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Sandbox";
                    case languages.italian:
                        return "Sandbox";
                    case languages.spanish:
                        return "Sandbox";
                    case languages.chinese:
                        return "开放模式";
                    case languages.japanese:
                        return "砂場";
                    case languages.russian:
                        return "песочница";
                }

            // The Chinese and Russian texts here are identical to the ones for "continue", so in
            // those two languages the two ids show the same word.
            case "resume":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Resume";
                    case languages.italian:
                        return "Riprendi";
                    case languages.spanish:
                        return "Reanudar";
                    case languages.chinese:
                        return "继续";
                    case languages.japanese:
                        return "再開";
                    case languages.russian:
                        return "Продолжить";
                }

            // Menu label. Every language has its own case, and the English text is also what any
            // unlisted languages value gets.
            case "menu":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Menu";
                    case languages.italian:
                        return "Menu";
                    case languages.spanish:
                        return "Menú";
                    case languages.chinese:
                        return "菜单";
                    case languages.japanese:
                        return "メニュー";
                    case languages.russian:
                        return "Меню";
                }

            // Heading for the quality options. The levels themselves are the separate ids "low",
            // "high" and "max".
            case "graphic_quality":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Graphic Quality";
                    case languages.italian:
                        return "Qualità Grafica";
                    case languages.spanish:
                        return "Calidad gráfica";
                    case languages.chinese:
                        return "图像质量";
                    case languages.japanese:
                        return "グラフィック品質";
                    case languages.russian:
                        return "Качество графики";
                }

            // Quality level labels carry no numeric level. Any mapping from these words to an
            // actual quality setting lives with whatever code shows them.
            case "low":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Low";
                    case languages.italian:
                        return "Bassa";
                    case languages.spanish:
                        return "Baja";
                    case languages.chinese:
                        return "低";
                    case languages.japanese:
                        return "低";
                    case languages.russian:
                        return "Низкий";
                }

            // Second of the three quality labels. English spells the level as an adjective, and
            // Italian and Spanish share the same word.
            case "high":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "High";
                    case languages.italian:
                        return "Alta";
                    case languages.spanish:
                        return "Alta";
                    case languages.chinese:
                        return "高";
                    case languages.japanese:
                        return "高";
                    case languages.russian:
                        return "Высоко";
                }

            // Highest of the three quality labels. English and Italian return the same
            // abbreviation.
            case "max":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Max";
                    case languages.italian:
                        return "Max";
                    case languages.spanish:
                        return "Máximo";
                    case languages.chinese:
                        return "最大";
                    case languages.japanese:
                        return "最大";
                    case languages.russian:
                        return "Максимум";
                }

            // Audio label, kept separate from "volume". Each id has its own case, so neither one
            // is derived from the other.
            case "music":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Music";
                    case languages.italian:
                        return "Muisica";
                    case languages.spanish:
                        return "Musica";
                    case languages.chinese:
                        return "音乐";
                    case languages.japanese:
                        return "音楽";
                    case languages.russian:
                        return "Музыка";
                }

            // The trailing colon is part of the translated text in every language, and the Chinese
            // and Japanese texts use the full-width colon. Callers therefore append only the value
            // after it.
            case "position":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Position:";
                    case languages.italian:
                        return "Posizione:";
                    case languages.spanish:
                        return "Posición:";
                    case languages.chinese:
                        return "位置：";
                    case languages.japanese:
                        return "ポジション：";
                    case languages.russian:
                        return "Позиция:";
                }

            
            // Volume label. English and Italian share one spelling, and so do Chinese and
            // Japanese.
            case "volume":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Volume";
                    case languages.italian:
                        return "Volume";
                    case languages.spanish:
                        return "Volumen";
                    case languages.chinese:
                        return "音量";
                    case languages.japanese:
                        return "音量";
                    case languages.russian:
                        return "Громкость";
                }

            // The Spanish text opens with an inverted exclamation mark and the others end with
            // one, so callers add no punctuation of their own.
            case "congratulations":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Congratulations!";
                    case languages.italian:
                        return "Congratulazioni!";
                    case languages.spanish:
                        return "¡Felicidades!";
                    case languages.chinese:
                        return "恭喜你！";
                    case languages.japanese:
                        return "おめでとうございます！";
                    case languages.russian:
                        return "Поздравляем!";
                }

            // The shortened forms, such as "Sync. error", are part of the translations themselves,
            // so no truncation code is involved.
            case "sync_error":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Sync. error";
                    case languages.italian:
                        return "Errore sinc.";
                    case languages.spanish:
                        return "Err. sinc.";
                    case languages.chinese:
                        return "同步错误";
                    case languages.japanese:
                        return "同期エラー";
                    case languages.russian:
                        return "Ошибка синх.";
                }

            // Label for the interface options. Each language returns its own literal text.
            case "user_interface":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "User Interface";
                    case languages.italian:
                        return "Interfaccia Attiva";
                    case languages.spanish:
                        return "Interfaz de Usuario";
                    case languages.chinese:
                        return "用户界面";
                    case languages.japanese:
                        return "ユーザ";
                    case languages.russian:
                        return "Пользовательский интерфейс";
                }

            // Text for reassigning the primary controller. It is a different id from
            // "rebind_keyboard", which covers keyboard keys.
            case "rebind":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Reassign main controller";
                    case languages.italian:
                        return "Riassegna controller principale";
                    case languages.spanish:
                        return "Reasignar controlador principal";
                    case languages.chinese:
                        return "重新分配主控制器";
                    case languages.japanese:
                        return "メインコントローラーの再割り当て";
                    case languages.russian:
                        return "Переназначить контроллер";
                }

            // The three dots are part of the id, so callers have to pass "loading..." exactly.
            // Passing "loading" without them returns null.
            case "loading...":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Loading...";
                    case languages.italian:
                        return "Caricamento...";
                    case languages.spanish:
                        return "Cargando...";
                    case languages.chinese:
                        return "加载中...";
                    case languages.japanese:
                        return "ローディング..";
                    case languages.russian:
                        return "загрузка...";
                }

            // Verb label. The returned text depends only on currentlanguage.
            case "create":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Create";
                    case languages.italian:
                        return "Crea";
                    case languages.spanish:
                        return "Crear";
                    case languages.chinese:
                        return "创建";
                    case languages.japanese:
                        return "作成";
                    case languages.russian:
                        return "Создайте";
                }


            // Confirmation label. Like the other simple ids, its only branch point is the language
            // switch.
            case "confirm":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Confirm";
                    case languages.italian:
                        return "Conferma";
                    case languages.spanish:
                        return "Confirmar";
                    case languages.chinese:
                        return "确认";
                    case languages.japanese:
                        return "確認";
                    case languages.russian:
                        return "подтвердить";
                }


            // Base text for "pause_caps", so any change to these translations also changes the
            // capitalised form.
            case "pause":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Pause";
                    case languages.italian:
                        return "Pausa";
                    case languages.spanish:
                        return "Pausa";
                    case languages.chinese:
                        return "暂停";
                    case languages.japanese:
                        return "一時停止";
                    case languages.russian:
                        return "Пауза";
                }
            // Derived instead of stored. It looks up "pause" in the current language and
            // upper-cases the result with the current culture's rules. For example, Italian
            // "Pausa" becomes "PAUSA", while the Chinese and Japanese texts come back unchanged
            // because those scripts have no letter case.
            case "pause_caps":
                return GetText( "pause" ).ToUpper();

            // Mode label. It is returned from the nested switch just like the menu labels above.
            case "concert":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Concert";
                    case languages.italian:
                        return "Concerto";
                    case languages.spanish:
                        return "Concierto";
                    case languages.chinese:
                        return "演奏会";
                    case languages.japanese:
                        return "コンサート";
                    case languages.russian:
                        return "Концерт";

                }

            // Mode label. adventureOf builds a longer title that includes a name, while this id
            // returns only the single word.
            case "adventure":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Adventure";
                    case languages.italian:
                        return "Avventura";
                    case languages.spanish:
                        return "Aventura";
                    case languages.chinese:
                        return "冒险";
                    case languages.japanese:
                        return "冒険";
                    case languages.russian:
                        return "Приключение";
                }
            // Shares its Chinese and Russian texts with "resume", as noted there.
            case "continue":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Continue";
                    case languages.italian:
                        return "Continua";
                    case languages.spanish:
                        return "Continuar";
                    case languages.chinese:
                        return "继续";
                    case languages.japanese:
                        return "続行";
                    case languages.russian:
                        return "Продолжить";

                }
            // Credits label. It follows the same english/default pairing as the other ids.
            case "credits":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Credits";
                    case languages.italian:
                        return "Crediti";
                    case languages.spanish:
                        return "Créditos";
                    case languages.chinese:
                        return "铭谢";
                    case languages.japanese:
                        return "クレジット";
                    case languages.russian:
                        return "Кредиты";

                }
            // The id is "exit" but the English text is "Quit". Keys and shown words are
            // independent, so callers have to use the key, not the label.
            case "exit":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Quit";
                    case languages.italian:
                        return "Esci";
                    case languages.spanish:
                        return "Abandonar";
                    case languages.chinese:
                        return "退出";
                    case languages.japanese:
                        return "やめろ";
                    case languages.russian:
                        return "Уволиться";

                }
            // Label for the language option. Its own text follows currentlanguage like every other
            // label, so it changes as soon as the language is assigned.
            case "language":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Language";
                    case languages.italian:
                        return "Lingua";
                    case languages.spanish:
                        return "Idioma";
                    case languages.chinese:
                        return "语言";
                    case languages.japanese:
                        return "言語";
                    case languages.russian:
                        return "язык";

                }

            // The slash is literal text in each translation. The Italian and Spanish texts are
            // written with abbreviated words, as the strings show.
            case "add_cpu":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Add CPU/Player";
                    case languages.italian:
                        return "Agg. CPU/Giocat.";
                    case languages.spanish:
                        return "Agr. reproductor/CPU";
                    case languages.chinese:
                        return "添加真人玩家/电脑玩家";
                    case languages.japanese:
                        return "プレーヤー/CPUを追加";

                    case languages.russian:
                        return "Добавить игрока/CPU";

                }
            // Heading label. Spanish keeps the English spelling.
            case "general":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "General";
                    case languages.italian:
                        return "Generali";
                    case languages.spanish:
                        return "General";
                    case languages.chinese:
                        return "一般";
                    case languages.japanese:
                        return "一般的な";
                    case languages.russian:
                        return "общий";

                }

            // Label only. No layout data is involved; the id returns a plain string.
            case "keyboard_layout":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Keyboard layout";
                    case languages.italian:
                        return "Configurazione tastiera";
                    case languages.spanish:
                        return "Configuración del teclado";
                    case languages.chinese:
                        return "键盘配置";
                    case languages.japanese:
                        return "キーボード構成";
                    case languages.russian:
                        return "Конфигурация клавиатуры";

                }

            // The id uses "helper" while the English text reads "Rhythm help". The returned word
            // never has to match the key.
            case "rhythm_helper":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Rhythm help";
                    case languages.italian:
                        return "Aiuto ritmo";
                    case languages.spanish:
                        return "Ayuda de ritmo";
                    case languages.chinese:
                        return "节奏帮助";
                    case languages.japanese:
                        return "リズムヘルプ";
                    case languages.russian:
                        return "Ритм-помощь";

                }

            // Keyboard counterpart of "rebind". The Spanish and Chinese texts end with a full
            // stop, and the Spanish text also ends with a trailing space, as written in the
            // literals.
            case "rebind_keyboard":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Rebind Keyboard Keys";
                    case languages.italian:
                        return "Riassegna Comandi Tastiera";
                    case languages.spanish:
                        return "Reasignar teclas del teclado. ";
                    case languages.chinese:
                        return "重新指定键盘按键。";
                    case languages.japanese:
                        return "キーボードのキーを再割り当てする";
                    case languages.russian:
                        return "Переназначить клавиши клавиатуры";

                }

            // Settings label. Its text is independent of the "general" and "controls" headings.
            case "settings":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Settings";
                    case languages.italian:
                        return "Impostazioni";
                    case languages.spanish:
                        return "Ajustes";
                    case languages.chinese:
                        return "设置";
                    case languages.japanese:
                        return "設定";
                    case languages.russian:
                        return "Настройки";

                }
            // Full sentence including its closing exclamation mark, so it is meant to be shown
            // as-is.
            case "early_access_info":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Adventure mode will be ready very soon!";
                    case languages.italian:
                        return "La modalità avventura sarà pronta presto!";
                    case languages.spanish:
                        return "¡El modo Aventura estará listo muy pronto!";
                    case languages.chinese:
                        return "冒险模式将很快准备就绪！";
                    case languages.japanese:
                        return "冒険モードは非常にすぐに準備ができています！";
                    case languages.russian:
                        return "Режим приключений будет готов уже очень скоро!";

                }
            // Callers must pass this key spelled exactly as in the case label. Any other spelling
            // falls to the outer default and returns null.
            case "unaviable_in_demo":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Unavailable in Demo Version!";
                    case languages.italian:
                        return "Non disponibile nella versione DEMO!";
                    case languages.spanish:
                        return "No disponible en la versión DEMO.";
                    case languages.chinese:
                        return "演示版不可用！";
                    case languages.japanese:
                        return "デモ版では利用できません!";
                    case languages.russian:
                        return "Недоступно в демо-версии";

                }
            // Label text only. Whatever action goes with it lies outside this class.
            case "get_full_game":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Get Full Game";
                    case languages.italian:
                        return "Ottieni Gioco Completo";
                    case languages.spanish:
                        return "Consigue Juego Completo";
                    case languages.chinese:
                        return "获得完整游戏";
                    case languages.japanese:
                        return "完全なゲームを入手!";
                    case languages.russian:
                        return "Получить полную игру";

                }            
            // Controls heading. Its text follows the same english/default fallback as the other
            // ids.
            case "controls":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Controls";
                    case languages.italian:
                        return "Controlli";
                    case languages.spanish:
                        return "Controles";
                    case languages.chinese:
                        return "控制";
                    case languages.japanese:
                        return "制御";
                    case languages.russian:
                        return "управления";

                }
            // The two key names are wrapped by GetColoredText in the given hex color, without
            // bold. In English the result is "Press <color=#a52a2aff>Start</color> or
            // <color=#a52a2aff>Spacebar</color>". The Japanese text puts both keys before the
            // verb, and only the Italian text translates the keyboard key name.
            case "pressToStart":
                // Local constant inside a switch section. All sections of the outer switch share
                // one declaration space, so the constant in "pressToStart_noStart" has to have a
                // different name even though it holds the same value.
                const string colorCss = "a52a2aff";
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Press " + GetColoredText( "Start", colorCss ) + " or " + GetColoredText( "Spacebar", colorCss );
                    case languages.italian:
                        return "Premere " + GetColoredText( "Start", colorCss ) + " o " + GetColoredText( "Spazio", colorCss );
                    case languages.spanish:
                        return "Pulsar " + GetColoredText( "Start", colorCss ) + " o " + GetColoredText( "Spacebar", colorCss );
                    case languages.chinese:
                        return "按" + GetColoredText( "Start", colorCss ) + "或" + GetColoredText( "Spacebar", colorCss );
                    case languages.japanese:
                        return GetColoredText( "Start", colorCss ) + "または" + GetColoredText( "Spacebar", colorCss ) + "を押す";
                    case languages.russian:
                        return "Нажмите " + GetColoredText( "Start", colorCss ) + " или " + GetColoredText( "Spacebar", colorCss ); ;

                }


            // Same as "pressToStart" but names only the Start button. In English the result is
            // "Press <color=#a52a2aff>Start</color>"; the Japanese text puts the key first,
            // followed by a space and the verb.
            case "pressToStart_noStart":
                const string colorCss_noStart = "a52a2aff";
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Press " + GetColoredText( "Start", colorCss_noStart );
                    case languages.italian:
                        return "Premere " + GetColoredText( "Start", colorCss_noStart );
                    case languages.spanish:
                        return "Pulsar " + GetColoredText( "Start", colorCss_noStart );
                    case languages.chinese:
                        return "按" + GetColoredText( "Start", colorCss_noStart );
                    case languages.japanese:
                        return GetColoredText( "Start", colorCss_noStart ) + " を押す";
                    case languages.russian:
                        return "Нажмите " + GetColoredText( "Start", colorCss_noStart ); ;

                }

            // Forwards to kills(), so this id and that method always return the same text. Edit
            // the translations in kills().
            case "kills":
                return kills();

            // Plain label for a statistic. The returned text depends only on currentlanguage.
            case "fans":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Fans";
                    case languages.italian:
                        return "Ammiratori";
                    case languages.spanish:
                        return "Aficionados";
                    case languages.chinese:
                        return "圈粉";
                    case languages.japanese:
                        return "ファン";
                    case languages.russian:
                        return "Фаны";

                }

            // Label for a statistic, alongside "kills" and "fans".
            case "deaths":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Deaths";
                    case languages.italian:
                        return "Morti";
                    case languages.spanish:
                        return "Muertes";
                    case languages.chinese:
                        return "死亡";
                    case languages.japanese:
                        return "死亡者数";
                    case languages.russian:
                        return "смертей";

                }

            // Some languages split the label over two lines with "\n\t\t", which indents the
            // second line by two tab characters. The English and Asian-language texts here stay on
            // one line.
            case "select_track":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Select track";
                    case languages.italian:
                        return "Seleziona\n\t\ttraccia";
                    case languages.spanish:
                        return "Seleccione\n\t\tcanción";
                    case languages.chinese:
                        return "选择歌曲";
                    case languages.japanese:
                        return "曲を選択";
                    case languages.russian:
                        return "выберите\n\t\tпесню";

                }
            // Uses the same two-line, tab-indented form as "select_track" for the Italian, Spanish
            // and Russian texts.
            case "select_stage":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Select stage";
                    case languages.italian:
                        return "Seleziona\n\t\tmappa";
                    case languages.spanish:
                        return "Seleccione\n\t\tmapa";
                    case languages.chinese:
                        return "选择地图";
                    case languages.japanese:
                        return "地図を選択";
                    case languages.russian:
                        return "выберите\n\t\tкарту";

                }
            // Here the English text also contains the line break and the two tabs, unlike
            // "select_track" and "select_stage".
            case "select_difficulty":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Select\n\t\tdifficulty";
                    case languages.italian:
                        return "Seleziona\n\t\tdifficoltà";
                    case languages.spanish:
                        return "Seleccione\n\t\tdificultad";
                    case languages.chinese:
                        return "选择难度";
                    case languages.japanese:
                        return "難易度を選択";
                    case languages.russian:
                        return "выберите\n\t\tсложность";

                }

            // Multi-line description. The "\n" breaks are part of each translation, so where lines
            // break is decided per language in the text itself, not by wrapping code.
            case "difficulty_desc":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Affects required\nnotes accuracy\nand IA\nbehaviour";
                    case languages.italian:
                        return "Influisce sulla\nprecisione richiesta\ne sul comportamento\ndella IA";
                    case languages.spanish:
                        return "Afecta la precisión\nde las notas\nrequeridas y el\ncomportamiento de IA";
                    case languages.chinese:
                        return "将影响需达标的音符准确度\n和IA行为。";
                    case languages.japanese:
                        return "必要なノートの精度とIA\nの動作に影響します.";
                    case languages.russian:
                        return "Влияет на\nточность нот и\nповедение IA";

                }

            // Abbreviated heading. Chinese, Japanese and Russian return a full word instead of an
            // abbreviation.
            case "perc":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Perc.";
                    case languages.italian:
                        return "Perc.";
                    case languages.spanish:
                        return "Porc.";
                    case languages.chinese:
                        return "百分比";
                    case languages.japanese:
                        return "パーセンテージ";
                    case languages.russian:
                        return "процент";

                }

            // Action names for the move set. The tutorial texts below spell the same actions in
            // capitals inside their sentences, so renaming an action here does not change those
            // sentences.
            case "action_attack":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Attack";
                    case languages.italian:
                        return "Attacco";
                    case languages.spanish:
                        return "Ataque";
                    case languages.chinese:
                        return "攻击";
                    case languages.japanese:
                        return "攻撃";

                    case languages.russian:
                        return "Атака";

                }
            // Name of the defensive action. The tutorial texts spell it in capitals inside their
            // own sentences.
            case "action_defense":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Defense";
                    case languages.italian:
                        return "Difesa";
                    case languages.spanish:
                        return "Defensa";
                    case languages.chinese:
                        return "防御";
                    case languages.japanese:
                        return "防衛";

                    case languages.russian:
                        return "Защита";

                }
            // Italian and Russian have their own words for this action, and the "tut_6" texts use
            // those same words in capitals. A change here should be matched there.
            case "action_mosh":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Mosh";
                    case languages.italian:
                        return "Pogo";
                    case languages.spanish:
                        return "Mosh";
                    case languages.chinese:
                        return "狂舞猛推";
                    case languages.japanese:
                        return "押す";

                    case languages.russian:
                        return "Толчок";

                }

            // Action label. It is returned from the nested switch like the other action names.
            case "action_jump":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Jump";
                    case languages.italian:
                        return "Salto";
                    case languages.spanish:
                        return "Saltar";
                    case languages.chinese:
                        return "跳";
                    case languages.japanese:
                        return "跳べ";

                    case languages.russian:
                        return "Прыжок";

                }

            // Action label for sliding. "tut_11" describes the same move in full sentences.
            case "action_slide":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Slide";
                    case languages.italian:
                        return "Scivolata";
                    case languages.spanish:
                        return "Planeo";
                    case languages.chinese:
                        return "滑翔";
                    case languages.japanese:
                        return "滑走";
                    case languages.russian:
                        return "Cкольжение";

                }
            // Action label. Each language returns its own full phrase.
            case "action_final":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Final attack";
                    case languages.italian:
                        return "Attacco finale";
                    case languages.spanish:
                        return "Ataque final";
                    case languages.chinese:
                        return "最终攻击";
                    case languages.japanese:
                        return "最終攻撃";
                    case languages.russian:
                        return "Последняя атака";

                }

            // Item names start here. Each item id has its own language switch, except the ones
            // returned as fixed text.
            case "item_drum":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Drum";
                    case languages.italian:
                        return "Tamburo";
                    case languages.spanish:
                        return "Tambor";
                    case languages.chinese:
                        return "鼓";

                    case languages.japanese:
                        return "ドラム";
                    case languages.russian:
                        return "барабан";
                }
            // The id is "item_amplificator", but the English text is "Amplifier".
            case "item_amplificator":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Amplifier";
                    case languages.italian:
                        return "Amplificatore";
                    case languages.spanish:
                        return "Amplificador";
                    case languages.chinese:
                        return "放大器";
                    case languages.japanese:
                        return "増幅器";
                    case languages.russian:
                        return "Yсилитель";

                }
            // Returned as-is for every language, like the stage names, so currentlanguage is not
            // read.
            case "item_keytar":
                return "Keytar";

            case "item_beer":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Beer";
                    case languages.italian:
                        return "Birra";
                    case languages.spanish:
                        return "Cerveza";
                    case languages.chinese:
                        return "啤酒";
                    case languages.japanese:
                        return "ビール";
                    case languages.russian:
                        return "пиво";

                }
            // Only Russian has its own text. Every other language, English included, reaches the
            // default label, which in this switch stands on its own instead of sharing a section
            // with english.
            case "item_spacecake":
                switch( currentlanguage ) {
                    default:
                        return "Space Cake";
                    case languages.russian:
                        return "Cпeиc Кейк";

                }            
            // Builds a two-line hint from fixed key names and the translated hold() word. English
            // gives "B/ESC\n[Hold]", and Italian gives "B/ESC\n[Mantieni]".
            case "b_hold_to_back":
                return "B/ESC\n[" + hold() + "]" ;

            // The rich-text markup is written inline instead of through GetColoredText. It matches
            // what GetColoredText returns with bold set and the same hex code, with the bold tag
            // outside the color tag.
            case "start_steam":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Start <b><color=#a52a2aff>Steam client</color></b> to play.";
                    case languages.italian:
                        return "Avviare il <b><color=#a52a2aff>client di Steam</color></b> per giocare.";
                    case languages.spanish:
                        return "Iniciar  <b><color=#a52a2aff>cliente de Steam</color></b> para reproducir.";
                    case languages.chinese:
                        return "启动<b><color=#a52a2aff>Steam client</color></b>客户端开始游戏。";

                    case languages.japanese:
                        return "<b><color=#a52a2aff>開始蒸気のアプリです。</color></b>";

                    case languages.russian:
                        return "Запустите клиент<b><color=#a52a2aff>Steam</color></b>, чтобы начать игру. ";
                }

            // Tutorial captions. Only these ids exist: "tut_1", "tut_3" through "tut_7", "tut_9",
            // "tut_11", "tut_12" and "tut_door". Any other number, such as "tut_2", falls to the
            // outer default and returns null.
            case "tut_1":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Hit the ATTACK in time with music to Attack.\nAn ATTACK will damage and set your opponent on fire.";
                    case languages.italian:
                        return "Premi il tasto ATTACCO a tempo di musica per attaccare.\nUn ATTACCO danneggerà fino ad incendiare i tuoi nemici.";
                    case languages.spanish:
                        return "Pulsa el botón ATTACK a tiempo con música para atacar.\nUn ATAQUE dañará y prenderá fuego a tu oponente.";
                    case languages.chinese:
                        return "在音乐播放时及时点击“攻击”键来进行攻击。\n一次攻击会造成对手伤害并点燃你的对手。";

                    case languages.japanese:
                        return "攻撃する音楽との時間で攻撃ボタンを押してください。\n攻撃は損傷し、火に相手を設定します。";

                    case languages.russian:
                        return "Во время нажмите кнопку АТАКА в такт с музыкой, чтобы Атаковать.\nАТАКА нанесет урон вашему противнику и подожжет его.";
                }

            // Caption texts keep their "\n" line breaks, so each caption is two lines in every
            // language.
            case "tut_3":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "A combo can be up to 3 ATTACKs long.\nLast attack will throw your opponent away.";
                    case languages.italian:
                        return "Una combo può contenere 3 ATTACCHI consecutivi.\nL'ultimo colpo lancerà via il tuo avversario.";
                    case languages.spanish:
                        return "Un combo puede tener hasta 3 ATAQUES de largo.\nEl último ataque tirará a tu oponente.";
                    case languages.chinese:
                        return "一个连击最多可以持续3次攻击。\n最后一次攻击会把你的对手甩出去。";
                        
                    case languages.japanese:
                        return "コンボは3攻撃まで長くすることができます。\n最後の攻撃は、相手を捨てます。";

                    case languages.russian:
                        return "Комбо может быть длиной до 3 АТАК.\nПоследняя атака вышвырнет вашего противника.";
                }

            // Single-sentence caption with no line break, unlike "tut_1" and "tut_3".
            case "tut_4":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "A burning opponent will be easier to throw away.";
                    case languages.italian:
                        return "Un avversario in fiamme sarà più facile da lanciare via.";
                    case languages.spanish:
                        return "Un oponente ardiendo será más fácil de tirar.";
                    case languages.chinese:
                        return "燃烧中的对手更容易被甩出去。";
                    case languages.japanese:
                        return "燃えている相手は捨てやすくなります。";

                    case languages.russian:
                        return "Горящего противника будет легче вышвырнуть.";
                }

            // Single-sentence caption. As with the other tutorial ids, unlisted languages get the
            // English text.
            case "tut_5":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "If you are burning, a cold beer could help.";
                    case languages.italian:
                        return "Se sei in fiamme, una birra fresca potrebbe aiutare.";
                    case languages.spanish:
                        return "Si se está quemando, una cerveza fría podría ayudar.";
                    case languages.chinese:
                        return "如果你正在燃烧，一杯冰啤酒将有所帮助。";
                    case languages.japanese:
                        return "あなたが燃えている場合は、冷たいビールが役立ちます。";

                    case languages.russian:
                        return "Если вы горите, вам может помочь холодное пиво.";
                }

            // Action words appear in capitals inside the sentence. Italian and Russian match the
            // "action_mosh" texts.
            case "tut_6":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Press MOSH button in time with music to Mosh.\nA MOSH will throw away everyone on your path.";
                    case languages.italian:
                        return "Premi il tasto POGO a tempo di musica per Pogare.\nUn POGO lancerà via chiunque incontrerai.";
                    case languages.spanish:
                        return "Pulse el botón MOSH a tiempo con la música de Mosh.\nn MOSH echará a todos en tu camino.";
                    case languages.chinese:
                        return "在音乐播放时及时按下“狂舞猛推”键。\n一次狂舞猛推会把你路上的每个人都甩出去。";
                    case languages.japanese:
                        return "モッシュに音楽との時間でモッシュボタンを押してください。\nモッシュは、あなたのパス上のすべての人を捨てます。";

                    case languages.russian:
                        return "Во время нажмите кнопку ТОЛЧОК в такт с музыкой, чтобы вытолкнуть противника.\nТОЛЧОК вышвырнет всех на вашем пути.";
                }

            // Two-line caption. The action word in capitals matches the "action_defense" texts
            // only in some languages.
            case "tut_7":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Press the DEFENSE button in time with music.\nA good DEFENSE will avoid enemy attack or reverse enemy combos.";
                    case languages.italian:
                        return "Premi il tasto DIFESA a tempo di musica.\nUna DIFESA eviterà i colpi nemici o contrattaccherà una combo subita.";
                    case languages.spanish:
                        return "Presione el botón DEFENSE a tiempo con música.\nUna buena DEFENSA evitará el ataque enemigo o revertirá los combos enemigos. ";
                    case languages.chinese:
                        return "在音乐播放时及时按下“防御”键。\n一个好的防御将避开敌人的攻击或逆转敌人的连击。";
                        
                    case languages.japanese:
                        return "音楽との時間で防衛ボタンを押してください。\n良い防御は敵の攻撃を回避したり、敵のコンボを逆にします。";

                    case languages.russian:
                        return "Нажмите кнопку ЗАЩИТА в такт с музыкой.\nХорошая ЗАЩИТА позволит избежать вражеской атаки или изменить планы противника.";
                }

            // Names the L and R buttons literally in every language, so a different button layout
            // would mean editing all six texts.
            case "tut_9":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Pick up and use ITEMS with the DEFENSE button.\nUse ITEMS in time with music, and drop them with L or R.";
                    case languages.italian:
                        return "Puoi raccogliere ed usare OGGETTI col tasto DIFESA\nUsa gli oggetti a tempo di musica, e lasciali premendo L o R";
                    case languages.spanish:
                        return "Recoja y utilice los ARTÍCULOS con el botón DEFENSE.\nUsa ARTÍCULOS a tiempo con la música, y suéltalos con L o R. ";
                    case languages.chinese:
                        return "以“防御”键来拾起和使用物品。\n在音乐播放时及时使用物品，亦能以L或R键丢弃物品。";
                        
                    case languages.japanese:
                        return "ピックアップし、防衛ボタンでアイテムを使用します。\n音楽との時間でアイテムを使用し、LまたはRでそれらをドロップします。";

                    case languages.russian:
                        return "Подбирайте и используйте ПРЕДМЕТЫ с помощью кнопки ЗАЩИТА.\nИспользуйте ПРЕДМЕТЫ в такт с музыкой, и бросайте их с помощью кнопок L или R.";
                }

            // Follows on from "tut_9". It describes L/R when no item is held and matches the
            // "action_slide" move.
            case "tut_11":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Also when you have no ITEMS in hand, L/R will make you slide in the walking direction.";
                    case languages.italian:
                        return "Quando non hai oggetti in mano L/R ti farà scivolare nella direzione in cui cammini.";
                    case languages.spanish:
                        return "Además, cuando no tenga nada en la mano, L/R le hará deslizarse en la dirección de la marcha. ";
                    case languages.chinese:
                        return "另外，当你手头没有物品时，L或R键会让你沿行走方向滑动。";
                        
                    case languages.japanese:
                        return "また、手元にアイテムがないときは、L/Rは歩行方向にスライドさせます。";

                    case languages.russian:
                        return "Также, когда у вас в руке нет ни одного ПРЕДМЕТА, кнопки L/R заставят вас скользить в вашем направлении.";
                }

            // Single-sentence caption describing how a battle is won.
            case "tut_12":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Throw your opponents out from the stage to win the battle.";
                    case languages.italian:
                        return "Lancia i tuoi avversari fuori dal palco per vincere la battaglia.";
                    case languages.spanish:
                        return "Echa a tus oponentes del escenario para ganar la batalla. ";
                    case languages.chinese:
                        return "把你的对手狠甩推出舞台来赢得战斗。";
                    case languages.japanese:
                        return "戦いに勝つためにステージからあなたの対戦相手を投げる。";

                    case languages.russian:
                        return "Вышвырните своих противников со сцены, чтобы выиграть битву.";
                }
            // Here the Russian case comes before the Japanese one. The order of case labels inside
            // a switch has no effect on which text is returned.
            case "tut_door":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Press the ATTACK button to open the door.";
                    case languages.italian:
                        return "Premi il tasto ATTACCO per aprire la porta.";
                    case languages.spanish:
                        return "Presione el botón ATTACK para abrir la puerta.";
                    case languages.chinese:
                        return "按ATTACK按钮打开门.";
                    case languages.russian:
                        return "Нажмите кнопку АТАКА, чтобы открыть дверь.";
                    case languages.japanese:
                        return "ATTACKボタンを押してドアを開きます.";

                }

            // Italian and Spanish keep the English word. Chinese, Japanese and Russian have their
            // own.
            case "tutorial":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Tutorial";
                    case languages.italian:
                        return "Tutorial";
                    case languages.spanish:
                        return "Tutorial";
                    case languages.chinese:
                        return "教程";
                    case languages.japanese:
                        return "チュートリアル";
                    case languages.russian:
                        return "Обучение";

                }
            // Each language returns its own literal text. Callers must pass this key exactly,
            // since it is a different id from "tutorial".
            case "tutorial_room":
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Tutorial Room";
                    case languages.italian:
                        return "Stanza Tutorial";
                    case languages.spanish:
                        return "Aula de Tutoría";
                    case languages.chinese:
                        return "练功房";
                    case languages.japanese:
                        return "チュートリア";
                    case languages.russian:
                        return "Комната для обучения";

                }
            // Every id not matched above ends here, including null and keys that differ only in
            // letter case. The result is null, not the id itself, so a missing key shows up as
            // null at the caller.
            default:
                return null;

        }
    }

    /// <summary>
    /// Two-level lookup like GetText but keyed by the Difficulty enum. The outer switch picks the
    /// level and the inner one picks the language. The English, Italian and Spanish texts are all
    /// capitals, while the Russian ones are lowercase.
    /// </summary>
    public static string DifficultyName( Difficulty difficulty ) {
        switch( difficulty ) {
            case Difficulty.easy:
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "EASY";
                    case languages.italian:
                        return "FACILE";
                    case languages.spanish:
                        return "FÁCIL";
                    case languages.chinese:
                        return "易";
                    case languages.japanese:
                        return "イージー";
                    case languages.russian:
                        return "легко";

                }


            // Same inner pattern as the easy level. The English and Spanish texts are identical
            // here.
            case Difficulty.normal:
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "NORMAL";
                    case languages.italian:
                        return "NORMALE";
                    case languages.spanish:
                        return "NORMAL";
                    case languages.chinese:
                        return "正常";
                    case languages.japanese:
                        return "ノーマル";
                    case languages.russian:
                        return "нормальный";

                }

            // The inner switch ends in returns on every path, so control never reaches the outer
            // default from here.
            case Difficulty.hard:
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "HARD";
                    case languages.italian:
                        return "DIFFICILE";
                    case languages.spanish:
                        return "DIFÍCIL";
                    case languages.chinese:
                        return "难";
                    case languages.japanese:
                        return "難しいです";
                    case languages.russian:
                        return "трудно";

                }

            // Any Difficulty value other than easy, normal or hard returns "!" in every language
            // instead of throwing.
            default:
                return "!";

        }
    }

    /// <summary>
    /// A single switch on currentlanguage with no arguments. The message is a full sentence that
    /// callers show unchanged.
    /// </summary>
    public static string invalidCharsLevelName() {
        switch( currentlanguage ) {
            case languages.english:
            default:
                return "Level name contains invalid characters!";
            case languages.italian:
                return "Il nome del livello contiene caratteri invalidi!";
            case languages.spanish:
                return "¡El nombre del nivel contiene caracteres inválidos!";
            case languages.chinese:
                return "级别名称包含无效字符！";
            case languages.japanese:
                return "レベル名に無効な文字が含まれています。";

            case languages.russian:
                return "Название уровня содержит недопустимые символы!";
        }
    }

    /// <summary>
    /// The number becomes decimal text by being concatenated with "", then gets colored without
    /// bold. For 3 in English the result is "Player &lt;color=#a52a2aff&gt;3&lt;/color&gt;". Only
    /// the number sits inside the color tag, and the Chinese and Japanese texts put no space before
    /// it.
    /// </summary>
    public static string PlayerN( int playerN) {
        // Method-local constant. The same hex code appears in the other colored messages of this
        // class, so changing the highlight color means editing each copy.
        const string colorCss = "a52a2aff";

        switch( currentlanguage )
        {
            case languages.english:
            default:
                return "Player " + GetColoredText( "" + playerN, colorCss );
            case languages.italian:
                return "Giocatore " + GetColoredText( "" + playerN, colorCss );
            case languages.spanish:
                return "Jugador " + GetColoredText( "" + playerN, colorCss );
            case languages.chinese:
                return "玩家" + GetColoredText( "" + playerN, colorCss );
            case languages.japanese:
                return "プレイヤー" + GetColoredText( "" + playerN, colorCss );
            case languages.russian:
                return "Игрок "  + GetColoredText( "" + playerN, colorCss );

        }
    }

    /// <summary>
    /// Same construction as PlayerN with a "joined" phrase after the number. For 2 in Italian the
    /// result is "Giocatore &lt;color=#a52a2aff&gt;2&lt;/color&gt; si è unito".
    /// </summary>
    public static string PlayerNJoined( int playerN) {
        const string colorCss = "a52a2aff";

        switch( currentlanguage ) {
            case languages.english:
            default:
                return "Player " + GetColoredText( "" + playerN, colorCss )+ " joined";
            case languages.italian:
                return "Giocatore " + GetColoredText( "" + playerN, colorCss )  + " si è unito";
            case languages.spanish:
                return "Jugador " + GetColoredText( "" + playerN, colorCss )  + " se unió";
            case languages.chinese:
                return "玩家" + GetColoredText( "" + playerN, colorCss ) + "加入";

            case languages.japanese:
                return "プレイヤー" + GetColoredText( "" + playerN, colorCss ) + "が参加しました";

            case languages.russian:
                return "Игрок "  + GetColoredText ("" + playerN, colorCss) +" присоединился";

        }
    }

    /// <summary>
    /// keyToString is placed inside the color tag as given, without escaping, so any rich-text tags
    /// inside it become part of the markup. The Japanese text starts with the key, and every other
    /// language puts the key after the verb.
    /// </summary>
    public static string PressXToUnjoin( string keyToString) {
        const string colorCss = "a52a2aff";
        switch( currentlanguage ) {
            case languages.english:
            default:
                return "Press " + GetColoredText( keyToString, colorCss )+ " to unjoin";
            case languages.italian:
                return "Premi " + GetColoredText( keyToString, colorCss ) + " per lasciare";
            case languages.spanish:
                return "Presione " + GetColoredText( keyToString, colorCss )  + " para desunir";
            case languages.chinese:
                return "按" + GetColoredText( keyToString, colorCss )+ "取消加入";
            case languages.japanese:
                return GetColoredText( keyToString, colorCss ) + "を押して参加を解除します";
            case languages.russian:
                return "Нажмите " + GetColoredText( keyToString, colorCss ) + ", чтобы отсоединиться";

        }
    }


    /// <summary>
    /// From here on, many strings have their own method instead of a GetText id. Each one is a
    /// single switch on currentlanguage, with english and default sharing the first section.
    /// </summary>
    public static string author() {
        switch( currentlanguage ) {
            case languages.english:
            default:
                return "Author";
            case languages.italian:
                return "Autore";
            case languages.spanish:
                return "Autor";
            case languages.chinese:
                return "作者";
            case languages.japanese:
                return "著者";
            case languages.russian:
                return "автор";

        }
    }

    /// <summary>
    /// Label with no arguments. The Chinese text uses the word for a musical performance.
    /// </summary>
    public static string Execution() {
        switch( currentlanguage ) {
            case languages.english:
            default:
                return "Execution";
            case languages.italian:
                return "Esecuzione";
            case languages.spanish:
                return "Ejecución";
            case languages.chinese:
                return "演奏";
            case languages.japanese:
                return "実行";
            case languages.russian:
                return "Исполнение";

        }
    }

    /// <summary>
    /// Label only. No date value is formatted here.
    /// </summary>
    public static string date() {
        switch( currentlanguage ) {
            case languages.english:
            default:
                return "Date";
            case languages.italian:
                return "Data";
            case languages.spanish:
                return "Fecha";
            case languages.chinese:
                return "日期";
            case languages.japanese:
                return "日付";
            case languages.russian:
                return "Дата";

        }
    }
    /// <summary>
    /// Label only. "select_stage" and randomStage are separate strings.
    /// </summary>
    public static string map() {
        switch( currentlanguage ) {
            case languages.english:
            default:
                return "Map";
            case languages.italian:
                return "Mappa";
            case languages.spanish:
                return "Mapa";
            case languages.chinese:
                return "地图";
            case languages.japanese:
                return "地図";
            case languages.russian:
                return "карта";

        }
    }
    /// <summary>
    /// dlc is inserted as given. With "Pack", English gives "Buy Pack DLC to gain access to this
    /// and other animals!". A null dlc concatenates as an empty string and leaves two spaces side
    /// by side.
    /// </summary>
    public static string DLCNeeded( string dlc ) {
        switch( currentlanguage ) {
            case languages.english:
            default:
                return "Buy " + dlc + " DLC to gain access to this and other animals!";
            case languages.italian:
                return "Acquista DLC " + dlc + " per ottenere accesso a questo ed altri animali!";
            case languages.spanish:
                return "¡Compra " + dlc + " DLC para obtener acceso a este y otros animales!";
            case languages.chinese:
                return "购买 " + dlc + " DLC以获取此动物和其他动物！";
            case languages.japanese:
                return "これと他の動物へのアクセスを得るために " + dlc + " DLCを買ってください！";
            case languages.russian:
                return  "Купите " + dlc  + " DLC, чтобы получить доступ к этому и другим животным!";

        }
    }
    /// <summary>
    /// The whole sentence, name included, is upper-cased with the current culture. "ana" gives "ANA
    /// WINS" in English and "¡ANA GANA!" in Spanish. A null name acts as empty, giving " WINS".
    /// </summary>
    public static string PlayerNameWins( string name ) {
        switch( currentlanguage ) {
            case languages.english:
            default:
                return (name + " WINS").ToUpper();
            case languages.italian:
                return (name + " HA VINTO").ToUpper();
            case languages.spanish:
                return ("¡" + name +" gana!").ToUpper();
            case languages.chinese:
                return (name + "贏了！").ToUpper();
            case languages.japanese:
                return (name + "が勝ちます！").ToUpper();
            case languages.russian:
                return (name + " побеждает!").ToUpper();

        }
    }

    /// <summary>
    /// playerN is appended as its decimal text, e.g. 2 gives "Controller not connected! [Player 2]".
    /// </summary>
    public static string ControllerNotConnected(int playerN) {
        // Unlike PlayerN, the number gets no color tag. The player word sits inside the square
        // brackets in every language.
        switch( currentlanguage ) {
            case languages.english:
            default:
                return "Controller not connected! [" + "Player " + playerN + "]";
            case languages.italian:
                return "Controller non connesso! [" + "Giocatore " + playerN + "]";
            case languages.spanish:
                return "¡Controlador no conectado! [" + "Jugador " + playerN + "]";
            case languages.chinese:
                return "控制器未连接！ [" + "玩家 " + playerN + "]";
            case languages.japanese:
                return "コントローラーが接続されていません！ [" + "プレイヤー " + playerN + "]";
            case languages.russian:
                return "Контроллер не подключен! [" + "Игрок " + playerN + "]";

        }
    }
    /// <summary>
    /// Same insertion of dlc as in DLCNeeded. The Italian and Spanish texts put it after the word
    /// DLC; the other languages put it before.
    /// </summary>
    public static string DLCComingSoon( string dlc ) {
        switch( currentlanguage ) {
            case languages.english:
            default:
                return "This and other animals will be available soon with " + dlc + " DLC!";
            case languages.italian:
                return "Questo ed altri animali saranno presto disponibili col DLC " + dlc + "!";
            case languages.spanish:
                return "¡Este y otros animales estarán disponibles pronto con DLC " + dlc + "!";
            case languages.chinese:
                return "这款和其他动物很快就会推出 " + dlc  + " DLC！";
            case languages.japanese:
                return "これと他の動物は " + dlc + " DLCですぐに利用可能になります！";
            case languages.russian:
                return "Это и другие животные скоро будут доступны с " + dlc + " DLC!";

        }
    }
    /// <summary>
    /// Label only. Any actual random selection happens outside this class.
    /// </summary>
    public static string randomMusic() {
        switch( currentlanguage ) {
            case languages.english:
            default:
                return "Random music";
            case languages.italian:
                return "Musica casuale";
            case languages.spanish:
                return "Canción al azar";
            case languages.chinese:
                return "随机歌曲";
            case languages.japanese:
                return "ランダム曲";
            case languages.russian:
                return "Случайная песня";

        }
    }
    /// <summary>
    /// Stage counterpart of randomMusic, with the same structure.
    /// </summary>
    public static string randomStage() {
        switch( currentlanguage ) {
            case languages.english:
            default:
                return "Random stage";
            case languages.italian:
                return "Mappa casuale";
            case languages.spanish:
                return "Etapa aleatoria";
            case languages.chinese:
                return "随机舞台";
            case languages.japanese:
                return "ランダム段階";
            case languages.russian:
                return "Случайная сцена";

        }
    }
    /// <summary>
    /// Same single-switch structure as the other labels. The English and Spanish texts are
    /// identical.
    /// </summary>
    public static string noAI () {
        switch( currentlanguage ) {
            case languages.english:
            default:
                return "No AI";
            case languages.italian:
                return "Nessuna AI";
            case languages.spanish:
                return "No AI";
            case languages.chinese:
                return "?";
            case languages.japanese:
                return "?";
            case languages.russian:
                return "?";

        }
    }
    /// <summary>
    /// Single-word label. The Spanish text uses the feminine form.
    /// </summary>
    public static string random() {
        switch( currentlanguage ) {
            case languages.english:
            default:
                return "Random";
            case languages.italian:
                return "Casuale";
            case languages.spanish:
                return "Aleatoria";
            case languages.chinese:
                return "随机";
            case languages.japanese:
                return "ランダム";
            case languages.russian:
                return "случайный";

        }
    }
    /// <summary>
    /// Message only. No login state is read here; the text depends only on currentlanguage.
    /// </summary>
    public static string notLoggedIntoSteam( ) {
        switch( currentlanguage ) {
            case languages.english:
            default:
                return "You are not logged into Steam!";
            case languages.italian:
                return "Devi prima fare l'accesso a Steam!.";
            case languages.spanish:
                return "Usted no ha iniciado sesión en Steam!";
            case languages.chinese:
                return "您尚未登录Steam！";
            case languages.japanese:
                return "あなたはSteamにログインしていません！";
            case languages.russian:
                return "Вы не авторизованы в Steam!";

        }
    }
    /// <summary>
    /// Success and failure of an upload are separate methods. Neither takes an argument, so the
    /// failure text always mentions the internet connection.
    /// </summary>
    public static string uploadComplete() {
        switch( currentlanguage ) {
            case languages.english:
            default:
                return "Upload complete!";
            case languages.italian:
                return "Upload completato!";
            case languages.spanish:
                return "¡Carga completa!";
            case languages.chinese:
                return "上传完成！";
            case languages.japanese:
                return "アップロードが完了しました。";
            case languages.russian:
                return "Загрузка завершена!";

        }
    }
    /// <summary>
    /// Failure counterpart of uploadComplete, with the same single-switch structure.
    /// </summary>
    public static string uploadFailed( ) {
        switch( currentlanguage ) {
            case languages.english:
            default:
                return "Upload failed! Check your internet connection.";
            case languages.italian:
                return "Upload fallito! Controlla la tua connessione ad internet.";
            case languages.spanish:
                return "¡Upload fallida! Comprueba tu conexión a Internet.";
            case languages.chinese:
                return "上传失败！ 检查您的互联网连接。";
            case languages.japanese:
                return "アップロードに失敗しました。インターネット接続を確認してください。";
            case languages.russian:
                return "Загрузка не удалась! Проверьте подключение к интернету.";

        }
    }
    /// <summary>
    /// Full sentence shown unchanged. No version comparison happens here.
    /// </summary>
    public static string updateToPlay() {
        switch( currentlanguage ) {
            case languages.english:
            default:
                return "To play this mission you must first update the game.";
            case languages.italian:
                return "Per giocare questa missione devi prima aggiornare il gioco.";
            case languages.spanish:
                return "Para jugar esta misión primero debes actualizar el juego.";
            case languages.chinese:
                return "要完成此任务，您必须先更新游戏！";
            case languages.japanese:
                return "このミッションをプレイするには、まずゲームを更新する必要があります！";
            case languages.russian:
                return "Чтобы выполнить эту миссию, вы должны сначала обновить игру.";

        }
    }
    /// <summary>
    /// Full sentence for every language, ending in an exclamation mark or a full stop as written.
    /// </summary>
    public static string MPComingSoon( ) {
        switch( currentlanguage ) {
            case languages.english:
            default:
                return "Multiplayer mode is coming soon!";
            case languages.italian:
                return "Modalità multigiocatore in arrivo presto!";
            case languages.spanish:
                return "¡El modo multijugador llegará pronto!";
            case languages.chinese:
                return "多人游戏模式即将推出！";
            case languages.japanese:
                return "マルチプレイヤーモードはもうすぐ登場します！";
            case languages.russian:
                return "Многопользовательский режим скоро!";

        }
    }
    /// <summary>
    /// Short status word. The Japanese text uses the phrase for "ready and complete".
    /// </summary>
    public static string Ready( ) {
        switch( currentlanguage ) {
            case languages.english:
            default:
                return "Ready";
            case languages.italian:
                return "Pronto";
            case languages.spanish:
                return "Listo";
            case languages.chinese:
                return "准备";
            case languages.japanese:
                return "準備完了";
            case languages.russian:
                return "готовы";

        }
    }
    /// <summary>
    /// Where the line breaks is part of each text. The Chinese text is a single line, and the
    /// others split at different words.
    /// </summary>
    public static string CantPlayLockedSTuff() {
        switch( currentlanguage ) {
            case languages.english:
            default:
                return "Select unlocked\nstage/music.";
            case languages.italian:
                return "Seleziona una\nmappa/brano sbloccati.";
            case languages.spanish:
                return "Seleccione mapa/música\ndesbloqueado.";
            case languages.chinese:
                return "选择解锁的地图/音乐。";
            case languages.japanese:
                return "ロックされていないマップ/音楽を\n選択します。";
            case languages.russian:
                return "Выберите разблокированную\nкарту/музыку.";

        }
    }

    /// <summary>
    /// Generic error label that carries no error detail. Spanish keeps the English spelling.
    /// </summary>
    public static string Error() {
        switch( currentlanguage ) {
            case languages.english:
            default:
                return "Error";
            case languages.italian:
                return "Errore";
            case languages.spanish:
                return "Error";
            case languages.chinese:
                return "错误";
            case languages.japanese:
                return "エラー";
            case languages.russian:
                return "ошибка";

        }
    }
    /// <summary>
    /// Word order differs per language. With "Rex", English gives "Rex's Adventure" and Italian
    /// "Avventura di Rex", while Chinese and Japanese put a possessive particle after the name.
    /// </summary>
    public static string adventureOf(string name) {
        switch( currentlanguage ) {
            case languages.english:
            default:
                return name + "'s Adventure";
            case languages.italian:
                return "Avventura di " + name;
            case languages.spanish:
                return "La aventura de " + name;
            case languages.chinese:
                return name + "的冒险";
            case languages.japanese:
                return name + "の冒険";
            case languages.russian:
                return "Приключение " + name;

        }
    }
    /// <summary>
    /// Full sentence naming the Workshop. Each language carries its own punctuation.
    /// </summary>
    public static string alreadyUploaded() {
        switch( currentlanguage ) {
            case languages.english:
            default:
                return  "This mission has already been uploaded to the Steam Workshop!";
            case languages.italian:
                return "Questa missione è gia stata caricata nello Steam Workshop!";
            case languages.spanish:
                return "Esta misión ya se ha subido al Steam Workshop!";
            case languages.chinese:
                return  "此任务已上载到Steam Workshop!";
            case languages.japanese:
                return  "このミッションはすでにSteam Workshopにアップロードされています。";
            case languages.russian:
                return  "Эта миссия уже загружена в мастерскую Steam!";

        }
    }
    /// <summary>
    /// Heading label. It has its own method instead of a GetText id.
    /// </summary>
    public static string ranking() {
        switch( currentlanguage ) {
            case languages.english:
            default:
                return "Ranking";
            case languages.italian:
                return "Classifica";
            case languages.spanish:
                return "Clasificación";
            case languages.chinese:
                return "排行";
            case languages.japanese:
                return "ランキング";
            case languages.russian:
                return "ранжирование";

        }
    }
    /// <summary>
    /// Heading label used next to the other statistic labels.
    /// </summary>
    public static string score() {
        switch( currentlanguage ) {
            case languages.english:
            default:
                return "Score";
            case languages.italian:
                return "Punti";
            case languages.spanish:
                return "Puntos";
            case languages.chinese:
                return "点数";
            case languages.japanese:
                return "スコア";
            case languages.russian:
                return "точек";

        }
    }
    /// <summary>
    /// Statistic label. The Chinese and Japanese texts refer to songs explicitly.
    /// </summary>
    public static string played() {
        switch( currentlanguage ) {
            case languages.english:
            default:
                return "Played";
            case languages.italian:
                return "Suonata";
            case languages.spanish:
                return "Jugado";
            case languages.chinese:
                return "歌曲已播";
            case languages.japanese:
                return "演奏曲";
            case languages.russian:
                return "играл";

        }
    }
    /// <summary>
    /// Also reached through GetText("kills"), so both paths share these translations.
    /// </summary>
    public static string kills() {
        switch( currentlanguage ) {
            case languages.english:
            default:
                return "Kills";
            case languages.italian:
                return "Uccisioni";
            case languages.spanish:
                return "Mata";
            case languages.chinese:
                return "杀敌";
            case languages.japanese:
                return "殺す";
            case languages.russian:
                return "Убийства";

        }
    }
    /// <summary>
    /// Heading label with the same single-switch structure as the others.
    /// </summary>
    public static string reward() {
        switch( currentlanguage ) {
            case languages.english:
            default:
                return "Reward";
            case languages.italian:
                return "Ricompensa";
            case languages.spanish:
                return "Recompensa";
            case languages.chinese:
                return "奖励";
            case languages.japanese:
                return "褒賞";
            case languages.russian:
                return "Вознаграждение";

        }
    }
    /// <summary>
    /// Status label. Each language returns its own literal text.
    /// </summary>
    public static string eliminated() {
        switch( currentlanguage ) {
            case languages.english:
            default:
                return "Eliminated";
            case languages.italian:
                return "Eliminati";
            case languages.spanish:
                return "Eliminado";
            case languages.chinese:
                return "已消除";
            case languages.japanese:
                return "削除済み";
            case languages.russian:
                return "Выбыл";

        }
    }
    /// <summary>
    /// The method name is singular, but the texts in every language are plural.
    /// </summary>
    public static string Outfit() {
        switch( currentlanguage ) {
            case languages.english:
            default:
                return "Outfits";
            case languages.italian:
                return "Abiti";
            case languages.spanish:
                return "Trajes";
            case languages.chinese:
                return "服装";
            case languages.japanese:
                return "服装";
            case languages.russian:
                return "костюмы";

        }
    }
    /// <summary>
    /// Label only. Matchmaking is not part of this class.
    /// </summary>
    public static string randomMatch() {
        switch( currentlanguage ) {
            case languages.english:
            default:
                return "Random match";
            case languages.italian:
                return "Partita casuale";
            case languages.spanish:
                return "Partido aleatorio";
            case languages.chinese:
                return "随机匹配";
            case languages.japanese:
                return "ランダムマッチ";
            case languages.russian:
                return "Случайное совпадение";

        }
    }
    /// <summary>
    /// The Japanese text is a trailing phrase, while the others lead with the phrase. Callers get
    /// only the label, never a name.
    /// </summary>
    public static string musicBy() {
        switch( currentlanguage ) {
            case languages.english:
            default:
                return "Music by";
            case languages.italian:
                return "Compositore";
            case languages.spanish:
                return "Musica por";
            case languages.chinese:
                return "作曲家";
            case languages.japanese:
                return "による音楽";
            case languages.russian:
                return "Музыка от";

        }
    }

    /// <summary>
    /// Also feeds the "b_hold_to_back" id of GetText, where this word appears inside square
    /// brackets.
    /// </summary>
    public static string hold() {
        switch( currentlanguage ) {
            case languages.english:
            default:
                return "Hold";
            case languages.italian:
                return "Mantieni";
            case languages.spanish:
                return "Mantener";
            case languages.chinese:
                return "按住";
            case languages.japanese:
                return "ホールド";
            case languages.russian:
                return "Удерживайте";

        }
    }

    /// <summary>
    /// Single preposition. It is joined with other text by the caller, since no method here uses
    /// it.
    /// </summary>
    public static string from( ) {
        switch( currentlanguage ) {
            case languages.english:
            default:
                return "from";
            case languages.italian:
                return "da";
            case languages.spanish:
                return "de";
            case languages.chinese:
                return "来自";
            case languages.japanese:
                return "から";
            case languages.russian:
                return "от";

        }
    }

    /// <summary>
    /// saving_started adds a parenthesised warning against turning the console off. saving_text is
    /// the short form without that warning, and saving_done reports completion.
    /// </summary>
    public static string saving_started() {
        switch( currentlanguage ) {
            case languages.english:
            default:
                return "Saving.. (Do not turn off your Nintendo Switch)";
            case languages.italian:
                return "Salvataggio.. (Non spegnere la tua Nintendo Switch)";
            case languages.spanish:
                return "Ahorro en progreso.. (No apague el interruptor de Nintendo Switch)";
            case languages.chinese:
                return "保存游戏..（不要关闭你的任天堂开关）";
            case languages.japanese:
                return "保存中…（ニンテンドースイッチを切らないでください）";
            case languages.russian:
                return "Сохранение .. (не выключайте Nintendo Switch)";

        }
    }

    /// <summary>
    /// Short save status without the warning that saving_started adds.
    /// </summary>
    public static string saving_text() {
        switch( currentlanguage ) {
            case languages.english:
            default:
                return "Saving data..";
            case languages.italian:
                return "Salvataggio..";
            case languages.spanish:
                return "Ahorro en progreso..";
            case languages.chinese:
                return "保存游戏..";
            case languages.japanese:
                return "保存中…";
            case languages.russian:
                return "Сохранение..";

        }
    }

    /// <summary>
    /// Completion text. The English, Italian, Chinese and Japanese texts end in a full stop; the
    /// Spanish and Russian ones do not.
    /// </summary>
    public static string saving_done() {
        switch( currentlanguage ) {
            case languages.english:
            default:
                return "Saving done.";
            case languages.italian:
                return "Salvataggio completato.";
            case languages.spanish:
                return "Ahorro completo";
            case languages.chinese:
                return "保存完成。";
            case languages.japanese:
                return "保存しました。";
            case languages.russian:
                return "Сохранение сделано";

        }
    }

    /// <summary>
    /// Load-side counterpart of saving_started. The warning in parentheses appears in the English,
    /// Italian, Japanese and Russian texts.
    /// </summary>
    public static string loading_started() {
        switch( currentlanguage ) {
            case languages.english:
            default:
                return "Loading.. (Do not turn off your Nintendo Switch)";
            case languages.italian:
                return "Caricamento.. (Non spegnere la tua Nintendo Switch)";
            case languages.spanish:
                return "Cargando juego..";
            case languages.chinese:
                return "游戏载入中..";
            case languages.japanese:
                return "ローディング. （任天堂のスイッチをオフにしないでください)";
            case languages.russian:
                return "Загрузка .. (Не выключайте Nintendo Switch)";

        }
    }

    /// <summary>
    /// Load counterpart of saving_done. Each text ends in a full stop.
    /// </summary>
    public static string loading_done() {
        switch( currentlanguage ) {
            case languages.english:
            default:
                return "Loading done.";
            case languages.italian:
                return "Caricamento completato.";
            case languages.spanish:
                return "Carga completada.";
            case languages.chinese:
                return "加载完成。";
            case languages.japanese:
                return "ロードが完了しました。";
            case languages.russian:
                return "Загрузка завершена.";

        }
    }

    /// <summary>
    /// The text begins with the percent sign and contains no number, so the percentage value has to
    /// be placed in front of it. For example, "20" followed by the English text gives "20% OFF".
    /// </summary>
    public static string discount() {
        switch( currentlanguage ) {
            case languages.english:
            default:
                return "% OFF";
            case languages.italian:
                return "% SCONTO";
            case languages.spanish:
                return "% DESCUENTO";
            case languages.chinese:
                return "%折扣";
            case languages.japanese:
                return "％オフ";
            case languages.russian:
                return "% скидка";

        }
    }

    /// <summary>
    /// times is written as decimal text. 5 gives "Completed 5 times" in English and "5回完了" in
    /// Japanese, where the number comes first.
    /// </summary>
    public static string completedTimes(int times) {
        switch( currentlanguage ) {
            case languages.english:
            default:
                return "Completed " + times + " times";
            case languages.italian:
                return "Completata " + times + " volte";
            case languages.spanish:
                return "Completado " + times + " veces";
            case languages.chinese:
                return "完成"+ times + "次";
            case languages.japanese:
                return times + "回完了";
            case languages.russian:
                return "Завершено " + times + " раз";

        }
    }
    /// <summary>
    /// Status label. The Italian and Spanish texts use the feminine form.
    /// </summary>
    public static string Locked() {
        switch( currentlanguage ) {
            case languages.english:
            default:
                return "Locked";
            case languages.italian:
                return "Bloccata";
            case languages.spanish:
                return "Bloqueada";
            case languages.chinese:
                return "锁定";
            case languages.japanese:
                return "ロック";
            case languages.russian:
                return "запертый";

        }
    }

    /// <summary>
    /// The outer switch picks the UnlockType and the inner switch picks the language. An UnlockType
    /// value without its own case gets "Unlocks something!" whatever the language.
    /// </summary>
    public static string UnlocksText( UnlockType unlockable ) {
        switch( unlockable ) {
            case UnlockType.Character:
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Unlocks a new character";
                    case languages.italian:
                        return "Slocca un nuovo personaggio";
                    case languages.spanish:
                        return "Desbloquea un nuevo personaje";
                    case languages.chinese:
                        return "解锁一个新角色";
                    case languages.japanese:
                        return "新しいキャラクターのロックを解除します";
                    case languages.russian:
                        return "Разблокирует нового персонажа";

                }
            // Each UnlockType case ends inside its nested switch, so there is no fall-through to
            // the next type.
            case UnlockType.Music:
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Unlocks a new song";
                    case languages.italian:
                        return "Slocca un nuovo brano";
                    case languages.spanish:
                        return "Desbloquea una nueva canción";
                    case languages.chinese:
                        return "解锁一首新歌";
                    case languages.japanese:
                        return "新しい曲のロックを解除します";
                    case languages.russian:
                        return "Разблокирует новую песню";

                }
            // Same nested structure as the character and music cases.
            case UnlockType.Stage:
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Unlocks a new stage";
                    case languages.italian:
                        return "Slocca una nuova mappa";
                    case languages.spanish:
                        return "Desbloquea un nuevo mapa";
                    case languages.chinese:
                        return "解锁新地图";
                    case languages.japanese:
                        return "新しいマップのロックを解除します";
                    case languages.russian:
                        return "Открывает новую карту";

                }
            // Last named UnlockType case. Values beyond it reach the outer default.
            case UnlockType.Story:
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "Unlocks a new story";
                    case languages.italian:
                        return "Slocca una nuova storia";
                    case languages.spanish:
                        return "Desbloquea una nueva historia";
                    case languages.chinese:
                        return "它开启了一个新的故事";
                    case languages.japanese:
                        return "新しいストーリーのロックを解除します";
                    case languages.russian:
                        return "это открывает новую историю";

                }
            default:
                return "Unlocks something!";
        }
    }

    /// <summary>
    /// Same two-level layout as UnlocksText. The Japanese texts break the line with "\n" after the
    /// unlocked item, while the other languages stay on one line.
    /// </summary>
    public static string StuffHasBeenUnlockedText( UnlockType unlockable ) {
        switch( unlockable ) {
            case UnlockType.Character:
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return  "A new character has been unlocked!";
                    case languages.italian:
                        return "Un nuovo personaggio è stato sbloccato!";
                    case languages.spanish:
                        return "¡Se ha desbloqueado un nuevo personaje!";
                    case languages.chinese:
                        return  "一个新角色已解锁！";
                    case languages.japanese:
                        return  "新しいキャラクター\nのロックが解除されました！";
                    case languages.russian:
                        return "Новый персонаж был разблокирован!";

                }
            // Music case. As with the character case, the Japanese text breaks the line with "\n"
            // after the unlocked item.
            case UnlockType.Music:
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "A new song has been unlocked!";
                    case languages.italian:
                        return "Un nuovo brano è stato sbloccato!";
                    case languages.spanish:
                        return  "¡Se ha desbloqueado una nueva canción!";
                    case languages.chinese:
                        return "一首新歌已解锁！";
                    case languages.japanese:
                        return "新しい曲\nのロックが解除されました！";
                    case languages.russian:
                        return  "Новая музыка была разблокирована!";

                }
            case UnlockType.Stage:
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "A new stage has been unlocked!";
                    case languages.italian:
                        return "Una nuova mappa è stata sbloccata!";
                    case languages.spanish:
                        return "¡Se ha desbloqueado un nuevo mapa!";
                    case languages.chinese:
                        return "新地图已解锁！";
                    case languages.japanese:
                        return "新しいマップ\nのロックが解除されました！";
                    case languages.russian:
                        return "Новая карта была разблокирована!";

                }
            case UnlockType.Story:
                switch( currentlanguage ) {
                    case languages.english:
                    default:
                        return "A new story has been unlocked!";
                    case languages.italian:
                        return "Una nuova storia è stata sbloccata!";
                    case languages.spanish:
                        return "¡Se ha desbloqueado una nueva historia!";
                    case languages.chinese:
                        return "一个新故事已经解锁！";
                    case languages.japanese:
                        return  "新しいストーリー\nのロックが解除されました！";
                    case languages.russian:
                        return "Новая история была разблокирована!";

                }
            // The fallback sentence is English in every language, like the fallback in
            // UnlocksText.
            default:
                return  "Something has been unlocked!";
        }
    }
    /// <summary>
    /// Full sentence. No file check happens here; the method only picks the text.
    /// </summary>
    public static string invalidLocalFileError() {
        switch( currentlanguage )
        {
            case languages.english:
            default:
                return "Local file is corrupted or has been substituted!";
            case languages.italian:
                return "Il file di salvataggio locale e' corrotto o e' stato sostituito!";
            case languages.spanish:
                return "¡El archivo local está dañado o ha sido sustituido!";
            case languages.chinese:
                return "本地文件已损坏或已被还原！";
            case languages.japanese:
                return "ローカルファイルが破損しているか、置き換えられています。";
            case languages.russian:
                return "Локальный файл поврежден или был заменен!";

        }
    }

    /// <summary>
    /// Label for an empty choice. The Italian and Spanish texts use the feminine form.
    /// </summary>
    public static string none() {
        switch( currentlanguage ) {
            case languages.english:
            default:
                return "None";
            case languages.italian:
                return "Nessuna";
            case languages.spanish:
                return "Ninguna";
            case languages.chinese:
                return "没有";
            case languages.japanese:
                return "無し";
            case languages.russian:
                return "Никто";

        }
    }

    /// <summary>
    /// Label word. Each language returns its own literal text.
    /// </summary>
    public static string life() {
        switch( currentlanguage ) {
            case languages.english:
            default:
                return "Life";
            case languages.italian:
                return "Salute";
            case languages.spanish:
                return "Salud";
            case languages.chinese:
                return "生命";
            case languages.japanese:
                return "生活";
            case languages.russian:
                return "жизнь";

        }
    }
    /// <summary>
    /// The method is named Duration, but the English text is "Length". The Spanish and Russian
    /// texts end with a colon.
    /// </summary>
    public static string Duration() {
        switch( currentlanguage ) {
            case languages.english:
            default:
                return "Length";
            case languages.italian:
                return "Durata";
            case languages.spanish:
                return "Duración:";
            case languages.chinese:
                return "长度";
            case languages.japanese:
                return "長さ";
            case languages.russian:
                return "Продолжительность:";

        }
    }
    /// <summary>
    /// Long, Medium and Short are three separate length labels, and each one is its own method.
    /// </summary>
    public static string Long() {
        switch( currentlanguage ) {
            case languages.english:
            default:
                return "Long";
            case languages.italian:
                return "Lunga";
            case languages.spanish:
                return "Larga";
            case languages.chinese:
                return "?";
            case languages.japanese:
                return "?";
            case languages.russian:
                return "?";

        }
    }
    /// <summary>
    /// Middle label of the three. The Italian and Spanish texts are identical.
    /// </summary>
    public static string Medium() {
        switch( currentlanguage ) {
            case languages.english:
            default:
                return "Medium";
            case languages.italian:
                return "Media";
            case languages.spanish:
                return "Media";
            case languages.chinese:
                return "?";
            case languages.japanese:
                return "?";
            case languages.russian:
                return "?";

        }
    }
    /// <summary>
    /// Shortest of the three length labels, with the same switch structure.
    /// </summary>
    public static string Short() {
        switch( currentlanguage ) {
            case languages.english:
            default:
                return "Short";
            case languages.italian:
                return "Breve";
            case languages.spanish:
                return "Corta";
            case languages.chinese:
                return "?";
            case languages.japanese:
                return "?";
            case languages.russian:
                return "?";

        }
    }

    /// <summary>
    /// time is written as decimal text. 5 gives "Battle starting in 5 seconds" in English, and the
    /// Japanese text puts the number first.
    /// </summary>
    public static string battleStartingIn(int time) {
        switch( currentlanguage ) {
            case languages.english:
            default:
                return "Battle starting in " + time + " seconds";
            case languages.italian:
                return "Inizio battaglia in " + time + " secondi";
            case languages.spanish:
                return "Inicio batalla en " + time;
            case languages.chinese:
                return "战斗开始于 " + time;
            case languages.japanese:
                return time + "秒で始まる戦闘";

            case languages.russian:
                return "Битва начинается через " + time + " секунд";
        }
    }

    /// <summary>
    /// Waiting message for a single opponent. WaitingForAnther and WaitingForFighters cover the
    /// other waiting states.
    /// </summary>
    public static string waitingForOpponent() {
        switch( currentlanguage )
        {
            case languages.english:
            default:
                return "Waiting for opponent...";
            case languages.italian:
                return "In attesa di un avversario...";
            case languages.spanish:
                return "En espera del oponente";
            case languages.chinese:
                return "等待对手...";
            case languages.japanese:
                return "相手を待っています...";
            case languages.russian:
                return "В ожидании оппонента ...";

        }
    }

    /// <summary>
    /// Mentions both a human player and an AI, separated by a slash.
    /// </summary>
    public static string WaitingForAnther() {
        switch( currentlanguage )
        {
            case languages.english:
            default:
                return "Waiting for another player/AI";
            case languages.italian:
                return "In attesa di un altro giocatore/AI";
            case languages.spanish:
                return "Esperando a otro jugador/IA";
            case languages.chinese:
                return "等待其他玩家/AI";
            case languages.japanese:
                return "別のプレイヤー/ AIを待っています";
            case languages.russian:
                return "В ожидании другого игрока / AI";

        }
    }

    /// <summary>
    /// Plural waiting message with the same single-switch structure.
    /// </summary>
    public static string WaitingForFighters() {
        switch( currentlanguage )
        {
            case languages.english:
            default:
                return "Waiting for fighters";
            case languages.italian:
                return "In attesa di combattenti";
            case languages.spanish:
                return "Esperando a los luchadores";
            case languages.chinese:
                return "等待战斗者";
            case languages.japanese:
                return "戦闘機を待っている";
            case languages.russian:
                return "В ожидании бойцов";

        }
    }

    /// <summary>
    /// Returns the same English and Italian text as WaitingForAnther, so in those languages the two
    /// methods show identical messages.
    /// </summary>
    public static string SetUp() {
        switch( currentlanguage )
        {
            case languages.english:
            default:
                return "Waiting for another player/AI";
            case languages.italian:
                return "In attesa di un altro giocatore/AI";
            case languages.spanish:
                return "Esperando a otro jugador/AI";
            case languages.chinese:
                return "等待另一名玩家/AI机器人……";
            case languages.japanese:
                return "他のプレイヤーの戦闘を待っている/AI";
            case languages.russian:
                return "В ожидании другого игрока/AI";

        }
    }

    /// <summary>
    /// First of six note rating labels: missed, awful, bad, ok, good and awesome. Each has its own
    /// method with the same structure.
    /// </summary>
    public static string note_missed() {
        switch( currentlanguage )
        {
            case languages.english:
            default:
                return "MISSED";
            case languages.italian:
                return "MANCATA";
            case languages.spanish:
                return "PERDIDA";
            case languages.chinese:
                return "错过";
            case languages.japanese:
                return "ノートミゼ";
            case languages.russian:
                return "ПРОПУЩЕНА";

        }
    }
    /// <summary>
    /// Rating label. The Latin-script and Cyrillic texts are all capitals.
    /// </summary>
    public static string note_awful() {
        switch( currentlanguage )
        {
            case languages.english:
            default:
                return "AWFUL";
            case languages.italian:
                return "TERRIBILE";
            case languages.spanish:
                return "HORRIBLE";
            case languages.chinese:
                return "可怕";
            case languages.japanese:
                return "ひどい";
            case languages.russian:
                return "УЖАСНО";

        }
    }
    /// <summary>
    /// Rating label. Each language returns its own literal text.
    /// </summary>
    public static string note_bad() {
        switch( currentlanguage )
        {
            case languages.english:
            default:
                return "BAD";
            case languages.italian:
                return "SBAGLIATO";
            case languages.spanish:
                return "MALA";
            case languages.chinese:
                return "坏";
            case languages.japanese:
                return "悪い";
            case languages.russian:
                return "ПЛОХО";

        }
    }
    /// <summary>
    /// English, Italian and Spanish share the same text.
    /// </summary>
    public static string note_ok() {
        switch( currentlanguage )
        {
            case languages.english:
            default:
                return "OK";
            case languages.italian:
                return "OK";
            case languages.spanish:
                return "OK";
            case languages.chinese:
                return "好";
            case languages.japanese:
                return "うまく";
            case languages.russian:
                return "ПРАВИЛЬНО";

        }
    }

    /// <summary>
    /// Rating label. The Spanish text uses a word meaning "correct".
    /// </summary>
    public static string note_good() {
        switch( currentlanguage )
        {
            case languages.english:
            default:
                return "GOOD";
            case languages.italian:
                return "BUONO";
            case languages.spanish:
                return "CORRECTA";
            case languages.chinese:
                return "正确";
            case languages.japanese:
                return "正しい";
            case languages.russian:
                return "ТОЧНЫЙ";

        }
    }
    /// <summary>
    /// The English text is "PERFECT", not the word in the method name.
    /// </summary>
    public static string note_awesome() {
        switch( currentlanguage )
        {
            case languages.english:
            default:
                return "PERFECT";
            case languages.italian:
                return "PERFETTO";
            case languages.spanish:
                return "PERFECTA";
            case languages.chinese:
                return "完善";
            case languages.japanese:
                return "完璧な";
            case languages.russian:
                return "ИДЕАЛЬНЫЙ";

        }
    }
    /// <summary>
    /// Result banner text, written in capitals in the Latin-script and Cyrillic languages.
    /// </summary>
    public static string level_passed() {
        switch( currentlanguage )
        {
            case languages.english:
            default:
                return "LEVEL PASSED";
            case languages.italian:
                return "LIVELLO PASSATO";
            case languages.spanish:
                return "NIVEL PASADO";
            case languages.chinese:
                return "水平通过";
            case languages.japanese:
                return "レベル合格";
            case languages.russian:
                return "ПРОЙДЕННЫЙ УРОВЕНЬ";

        }
    }
    /// <summary>
    /// Counterpart of level_passed, with the same structure.
    /// </summary>
    public static string level_failed() {
        switch( currentlanguage )
        {
            case languages.english:
            default:
                return "LEVEL FAILED";
            case languages.italian:
                return "LIVELLO FALLITO";
            case languages.spanish:
                return "NIVEL FRACASADO";
            case languages.chinese:
                return "失败";
            case languages.japanese:
                return "レベルが失敗しました";
            case languages.russian:
                return "УРОВЕНЬ ПРОВАЛЕН";

        }
    }
    /// <summary>
    /// Wraps text in rich-text tags. cssColorCode is placed after "#", so it is passed without one.
    /// With bold set, the b tag is outermost: ("3", "a52a2aff", true) gives
    /// "&lt;b&gt;&lt;color=#a52a2aff&gt;3&lt;/color&gt;&lt;/b&gt;". Neither argument is checked or
    /// escaped, and a null one concatenates as empty.
    /// </summary>
    public static string GetColoredText( string text, string cssColorCode, bool bold = false ) {
        if( bold )
            return "<b><color=#" + cssColorCode+ ">" + text + "</color></b>";
        else
            return "<color=#" + cssColorCode + ">" + text + "</color>";
    }

    /// <summary>
    /// Character display names are the same in every language, so this method never reads
    /// currentlanguage. An enum value without a case returns "Unknown Character".
    /// </summary>
    public static string GetCharacterName( CharacterName characterName ) {
        switch( characterName ) {
            case CharacterName.LadyMetal:
                return "Lady Metal";
            case CharacterName.MichaelStoner:
                return "Michael Stoner";
            case CharacterName.ThrashAustin:
                return "Thrash Austin";
            case CharacterName.AlexFolk:
                return "Alex Folk";
            case CharacterName.RollingTon:
                return "Rolling Ton";
            case CharacterName.EpicNico:
                return "Epic Nico";
            case CharacterName.VegardDoom:
                return "Vegard Doom";
            case CharacterName.SteppenJoe:
                return "Steppen Joe";
            case CharacterName.AliceBelmont:
                return "Alice Belmont";
            case CharacterName.TylerCoats:
                return "Tyler Coats";
            default:
                return "Unknown Character";
        }

    }
}
