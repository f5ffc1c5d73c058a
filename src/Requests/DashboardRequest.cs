/*
 * Request body that names a dashboard by its id.
 */
using System.ComponentModel.DataAnnotations;

namespace TorroNo.Requests
{
    public class DashboardRequest
    {
        public int dashId {get; set;}
    }
}
