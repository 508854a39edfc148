/*
 * Holder classes read by SMS templates: the customer with their addresses, phones and emails, plus
 * users, phones, emails and addresses. Each constructor copies its arguments into get-only
 * properties without checks, so any reference may be null and the lists are kept exactly as
 * passed.
 */
using System;
using System.Collections.Generic;

namespace Brarovo.Front.Api.DeliverySms.TemplateModel
{
    public sealed class Customer
    {
        /// <summary>
        /// InBlacklist and BlacklistReason are stored independently; nothing ties the reason to the
        /// flag.
        /// </summary>
        public Customer(
            string name, string surname, string nick, string comment, string cardNumber, bool inBlacklist, string blacklistReason,
            IReadOnlyList<Address> addresses, IReadOnlyList<Phone> phones, IReadOnlyList<Email> emails)
        {
            Name = name;
            Surname = surname;
            Nick = nick;
            Comment = comment;
            CardNumber = cardNumber;
            InBlacklist = inBlacklist;
            BlacklistReason = blacklistReason;
            Addresses = addresses;
            Phones = phones;
            Emails = emails;
        }

        public string Name { get; }
        public string Surname { get; }
        public string Nick { get; }
        public string Comment { get; }
        public string CardNumber { get; }
        public bool InBlacklist { get; }
        public string BlacklistReason { get; }
        /// <summary>
        /// The lists are the references the caller supplied, and any ordering comes from that
        /// caller.
        /// </summary>
        public IReadOnlyList<Address> Addresses { get; }
        public IReadOnlyList<Phone> Phones { get; }
        public IReadOnlyList<Email> Emails { get; }
    }

    /// <summary>
    /// A courier or an operator.
    /// </summary>
    public sealed class User
    {
        /// <summary>
        /// The same shape serves both couriers and operators.
        /// </summary>
        public User(Guid id, string name, string cellPhone)
        {
            Id = id;
            Name = name;
            CellPhone = cellPhone;
        }

        public Guid Id { get; }
        public string Name { get; }
        public string CellPhone { get; }
    }

    /// <summary>
    /// Phone and Email each wrap a single string as it was given, with no formatting or validation.
    /// </summary>
    public sealed class Phone
    {
        public Phone(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }

    public sealed class Email
    {
        public Email(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }

    public sealed class Address
    {
        /// <summary>
        /// Text is stored exactly as passed; the constructor does not build it from City, Street,
        /// House, Building and Flat, so the caller must keep them consistent. Unlike the data-layer
        /// address, every part here is a plain string.
        /// </summary>
        public Address(
            string text, string line1, string line2, string region, string street, string city, string house, string building,
            string flat, string entrance, string floor, string doorphone, string additionalInfo)
        {
            Text = text;
            Line1 = line1;
            Line2 = line2;
            Region = region;
            Street = street;
            City = city;
            House = house;
            Building = building;
            Flat = flat;
            Entrance = entrance;
            Floor = floor;
            Doorphone = doorphone;
            AdditionalInfo = additionalInfo;
        }

        /// <summary>
        /// The short form: city, street, house, building, flat.
        /// </summary>
        public string Text { get; }

        public string Line1 { get; }
        public string Line2 { get; }
        public string Region { get; }
        public string Street { get; }
        public string City { get; }
        public string House { get; }
        public string Building { get; }
        public string Flat { get; }
        public string Entrance { get; }
        public string Floor { get; }
        public string Doorphone { get; }
        public string AdditionalInfo { get; }
    }
}
