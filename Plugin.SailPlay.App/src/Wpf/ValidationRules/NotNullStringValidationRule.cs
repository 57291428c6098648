using Plugin.SailPlay.App.Helpers;
using System.Globalization;
using System.Windows.Controls;

namespace Plugin.SailPlay.App.Wpf.ValidationRules
{
    /// <summary>
    /// Представляет проверку содержимого свойства привязки, если свойство имеет тип <see cref="string"/> или одним из его подтипов
    /// </summary>
    internal sealed class NotNullStringValidationRule : ValidationRule
    {
        /// <summary>
        /// Выполняет проверку значения свойства привязки
        /// </summary>
        /// <param name="value">Значение свойства привязки</param>
        /// <param name="cultureInfo">Языковой стандарт привязки</param>
        /// <returns><see cref="True"/> если значение проверки корректно, иначе - <see cref="False"/></returns>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // A null value fails the cast too, so null gets the "must be string" message rather
            // than the "empty" one.
            var result = value as string;

            if (result != null)
            {
                // Whitespace-only text counts as empty. For example, "   " fails and " a " passes.
                return string.IsNullOrWhiteSpace(result) ?
                        new ValidationResult(false, CultureHelper.GetCultureString("string_value_cannot_be_empty")) :
                        new ValidationResult(true, null);
            }

            // Any value that is not a string ends up here, whether it is null or of another type.
            return new ValidationResult(false, CultureHelper.GetCultureString("string_value_must_be_string"));
        }
    }
}
