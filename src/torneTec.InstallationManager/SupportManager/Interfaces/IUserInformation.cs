/*
 * Contact and request details for a support case, made up of settable text fields plus a read-only
 * sequence of supported countries.
 */
using System.Collections;
using System.Collections.Generic;

namespace torneTec.SupportManager.Interfaces
{
    public interface IUserInformation
    {
        string Country { get; set; }
        string Name { get; set; }
        string Company { get; set; }
        string Address { get; set; }
        string Phone { get; set; }
        string Mail { get; set; }
        string Subject { get; set; }
        string Description { get; set; }

        IEnumerable<string> SupportCountries { get; }
    }
}
