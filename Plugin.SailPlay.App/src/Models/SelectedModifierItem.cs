/*
 * Pairs a modifier's id and name with a chosen amount. Only Amount raises PropertyChanged, so a
 * bound view updates when the count changes but not when Id or Name is set.
 */
namespace Plugin.SailPlay.App.Models
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Модификатор продукта и выбранное его количество
    /// </summary>
    public class SelectedModifierItem : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public Guid Id { get; set; }

        public string Name { get; set; }

        private int _amount;

        public int Amount
        {
            get => _amount;
            set
            {
                // Assigning the current value again raises no event.
                if (_amount != value)
                {
                    _amount = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Amount)));
                }
            }
        }
    }
}
