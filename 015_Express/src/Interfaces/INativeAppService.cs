/*
 * Declares opening the calendar at a start date and opening a URL.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Express.Interfaces
{
    public interface INativeAppService
    {
        void OpenCalendar(DateTime startDate);

        Task OpenUrl(string urlToOpen);
    }
}
