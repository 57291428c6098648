namespace Example
{
    using System;
    using Plugin;
    using Resto.Front.Api;

    /// <summary>
    /// Запуск плагина так, как его запускает iiko Front: хозяин задаёт лог и данные кассы,
    /// создаёт плагин, показывает его кнопки и при закрытии освобождает плагин
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
            var operations = new OperationService
            {
                Name = "Касса 1",
                GroupName = "Зал",
                RestaurantName = "Ресторан",
                DepartmentCode = "001",
                CompanyName = "Компания"
            };
            PluginContext.Log = new ConsoleLog();
            PluginContext.Operations = operations;

            // iiko Front создаёт плагин только после проверки лицензии на модуль из PluginLicenseModuleId;
            // эта проверка остаётся за iiko Front.
            using (new EntryPoint())
            {
                Console.WriteLine("Кнопки плагина:");
                foreach (var caption in operations.PluginsMenuButtons.Keys)
                    Console.WriteLine("  меню плагинов: " + caption);
                foreach (var caption in operations.OrderEditScreenButtons.Keys)
                    Console.WriteLine("  экран заказа: " + caption);
            }
        }

        private sealed class ConsoleLog : ILog
        {
            public void Error(string message) => Console.WriteLine("ERROR " + message);
            public void Error(string message, Exception exception) => Console.WriteLine("ERROR " + message + Environment.NewLine + exception);
            public void Info(string message) => Console.WriteLine("INFO  " + message);
            public void Warn(string message) => Console.WriteLine("WARN  " + message);
        }
    }
}
