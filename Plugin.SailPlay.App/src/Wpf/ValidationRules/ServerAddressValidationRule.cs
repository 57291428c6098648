using Plugin.SailPlay.App.Helpers;
using System;
using System.Globalization;
using System.Windows.Controls;

namespace Plugin.SailPlay.App.Wpf.ValidationRules
{
    /// <summary>
    /// Представляет проверку содержимого свойства привязки, если свойство имеет тип <see cref="string"/> или одним из его подтипов
    /// </summary>
    internal sealed class ServerAddressValidationRule : ValidationRule
    {
        /// <summary>
        /// Выполняет проверку значения свойства привязки
        /// </summary>
        /// <param name="value">Значение свойства привязки</param>
        /// <param name="cultureInfo">Языковой стандарт привязки</param>
        /// <returns><see cref="True"/> если значение проверки корректно, иначе - <see cref="False"/></returns>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // Null and non-string values give the same "not correct" message. They never reach the
            // parse below.
            var result = value as string;

            if (result == null)
            {
                return new ValidationResult(false, CultureHelper.GetCultureString("string_server_address_is_not_correct"));
            }

            // The check passes exactly when UriBuilder can parse the text. Its result is discarded
            // and only the exception matters.
            try
            {
                // UriBuilder assumes http when no scheme is given, so a bare host name passes.
                var uriBuilder = new UriBuilder(result);
                return new ValidationResult(true, null);
            }
            catch (UriFormatException)
            {
                return new ValidationResult(false, CultureHelper.GetCultureString("string_incorrect_server_entered"));
            }
            catch (ArgumentNullException)
            {
                return new ValidationResult(false, CultureHelper.GetCultureString("string_server_address_required"));
            }
        }
    }
}
