/*
 * Maps a Timebox asset to its end date and its state code, read through State.Code.
 */
using System;
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.IterationScheduling;

[AssetType("Timebox")]
public class TimeboxOid : DTO
{
    [AttributeDefinition("State.Code")]
    public string StateCode { get; set; }

    [AttributeDefinition]
    public DateTime EndDate { get; set; }
}
