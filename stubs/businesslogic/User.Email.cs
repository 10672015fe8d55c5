// Stand-in for the e-mail addresses of the host's back-office users (umbraco.BusinessLogic.User.Email; a CMS host, not
// rebuilt), held with the users in memory (see User.cs).
using System.Collections.Generic;

namespace umbraco.BusinessLogic
{
    public partial class User
    {
        private static readonly Dictionary<int, string> _emails = new Dictionary<int, string>
        {
            { 0, "admin@shop.example" },
            { 1, "editor@shop.example" }
        };

        public string Email
        {
            get { return _emails[Id]; }
        }
    }
}
