using System.Collections.Generic;

namespace Business.Alert
{
    /// <summary>The base of the dashboard's alert sources: each one creates its alerts into Alerts.</summary>
    public abstract class AlertBusiness
    {
        protected List<Entity.Alert> Alerts = new List<Entity.Alert>();

        protected abstract List<Entity.Alert> Create();

        /// <summary>The alerts that apply now, or null when none does.</summary>
        public List<Entity.Alert> GetAlerts()
        {
            Alerts.Clear();
            return Create();
        }
    }
}
