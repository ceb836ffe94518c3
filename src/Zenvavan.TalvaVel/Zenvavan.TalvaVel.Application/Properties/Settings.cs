using System;
using System.Configuration;

namespace Zenvavan.TalvaVel.Application.Properties
{
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = new Settings();

        [UserScopedSetting]
        [DefaultSettingValue("2000-01-01")]
        public DateTime Date
        {
            get => (DateTime)this[nameof(Date)];
            set => this[nameof(Date)] = value;
        }
    }
}
