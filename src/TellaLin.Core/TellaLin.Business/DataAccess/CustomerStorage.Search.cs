/*
 * Turns a customer search object into a list of query conditions, one for each criterion that is
 * filled in, and runs a single flat select over the Customer type through a mapper created on the
 * connection. Text criteria become substring matches with Like, and the generic text becomes a
 * nested Or list. The mapper is disposed as soon as the result list is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Data;
using PrilaVia.Data.Queries;
using TellaLin.Dao.Customers;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business.DataAccess
{
    public partial class CustomerStorage
    {
        /// <summary>
        /// Customers matching every criterion set: ids, deleted flag and code exactly, the texts as
        /// parts of the field; the generic text in the name or the reference number.
        /// </summary>
        public List<ICustomer> SearchCustomer(ITellaLinConnection connection, ICustomerSearch customerSearch)
        {
            // Only the connection is checked; customerSearch must not be null, since its
            // properties are read directly below.
            if (connection == null)
                throw new ArgumentNullException(nameof(connection));

            var conditions = new List<ICondition>();
            // Only null skips the id filter; an empty list still adds an In condition.
            if (customerSearch.CustomerIds != null)
                conditions.Add(new InCondition(typeof(Customer), nameof(Customer.Id), customerSearch.CustomerIds));
            // Without a value, deleted and not deleted customers are both returned.
            if (customerSearch.IsCustomerDeleted.HasValue)
                conditions.Add(new AndCondition(typeof(Customer), nameof(Customer.IsCustomerDeleted), customerSearch.IsCustomerDeleted.Value));
            // The code must match exactly; an empty code counts as not given.
            if (!string.IsNullOrEmpty(customerSearch.CustomerCode))
                conditions.Add(new AndCondition(typeof(Customer), nameof(Customer.CustomerCode), customerSearch.CustomerCode));
            // Each filled text becomes a Like on its field: "Mai" becomes "%Mai%", a match
            // anywhere in the field.
            AddLike(conditions, nameof(Customer.CustomerName), customerSearch.CustomerName);
            AddLike(conditions, nameof(Customer.CustomerRefNr), customerSearch.CustomerRefNr);
            AddLike(conditions, nameof(Customer.EMailAddress), customerSearch.EMailAddress);
            AddLike(conditions, nameof(Customer.PostalAddress), customerSearch.PostalAddress);
            AddLike(conditions, nameof(Customer.Website), customerSearch.Website);
            AddLike(conditions, nameof(Customer.ContactPerson), customerSearch.ContactPerson);
            AddLike(conditions, nameof(Customer.ContactPersonJobPosition), customerSearch.ContactPersonJobPosition);
            AddLike(conditions, nameof(Customer.PhoneNumber), customerSearch.PhoneNumber);
            AddLike(conditions, nameof(Customer.FaxNumber), customerSearch.FaxNumber);
            AddLike(conditions, nameof(Customer.MobileNumber), customerSearch.MobileNumber);
            AddLike(conditions, nameof(Customer.Notes), customerSearch.Notes);
            // The nested list joins name and reference number with Or, so a hit in either field is
            // enough, while that hit is still required together with all the other conditions.
            if (!string.IsNullOrEmpty(customerSearch.GenericSearch))
                conditions.Add(new ConditionList(ConditionOperator.Or,
                    new AndCondition(typeof(Customer), nameof(Customer.CustomerName), QueryOperator.Like, "%" + customerSearch.GenericSearch + "%"),
                    new OrCondition(typeof(Customer), nameof(Customer.CustomerRefNr), QueryOperator.Like, "%" + customerSearch.GenericSearch + "%")));

            using (var mapper = CreateMapper(connection))
            {
                // OfType drops any returned object that is not an ICustomer instead of throwing.
                return mapper.FlatSelect(typeof(Customer), new ConditionList(conditions)).OfType<ICustomer>().ToList();
            }
        }

        /// <summary>
        /// Adds nothing for a null or empty text, so criteria left blank do not restrict the
        /// search.
        /// </summary>
        private static void AddLike(List<ICondition> conditions, string property, string text)
        {
            if (!string.IsNullOrEmpty(text))
                conditions.Add(new AndCondition(typeof(Customer), property, QueryOperator.Like, "%" + text + "%"));
        }
    }
}
