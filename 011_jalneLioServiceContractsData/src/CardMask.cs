/*
 * Holds a card mask record for data-contract serialization; all three members are required, so a
 * message lacking the identifier, mask text or deletion flag fails to deserialize.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data
{
    [DataContract]
    public class CardMask
    {
        public CardMask()
        {
            
        }

        public CardMask(Guid id, string mask, bool isDeleted)
        {
            Id = id;
            Mask = mask;
            IsDeleted = isDeleted;
        }

        [DataMember(IsRequired = true)]
        public Guid Id { get; set; }

        [DataMember(IsRequired = true)]
        public string Mask { get; set; }

        [DataMember(IsRequired = true)]
        public bool IsDeleted { get; set; }

        public override string ToString()
        {
            // IsDeleted is left out, so live and deleted masks print alike.
            return string.Format("Id:{0}, Mask:{1}", Id, Mask);
        }
    }
}
