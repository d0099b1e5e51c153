/*
 * Describes one item row read from CSV, with DataAnnotations rules. The rules take effect only
 * when a validator runs them, such as Validator.TryValidateObject with validateAllProperties set
 * to true; without that flag, only Required is checked. Range, StringLength and RegularExpression
 * all accept null, so only the Required fields force a value to be present.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace MilaLix.Model
{
    public class CsvDataModel
    {
        /// <summary>
        /// "AB12" passes, while "AB-12" fails the pattern and a 17-character code fails the length
        /// limit. Required also rejects an empty or whitespace-only string.
        /// </summary>
        [Required(ErrorMessage = "Barcode should not be empty")]
        [RegularExpression(@"^[a-zA-Z0-9]+$", ErrorMessage = "Special character should not be entered")]
        [StringLength(16, ErrorMessage = "Barcode should not Exceed 16 Characters")]
        public string Barcode { get; set; }
        [Required(ErrorMessage = "InventoryName should not be empty.")]
        [StringLength(16, ErrorMessage = "InventoryName should not Exceed 16 Characters")]

        public string InventoryName { get; set; }
        [Required(ErrorMessage = "Description should not be empty.")]
        [StringLength(50, ErrorMessage = "Description should not Exceed 50 Characters")]
        public string Description { get; set; }
        [Required(ErrorMessage = "Category Description should not be empty.")]
        [StringLength(50, ErrorMessage = "Category Description should not Exceed 50 Characters ")]
        public string CategoryName { get; set; }
        /// <summary>
        /// Range compares the value as a double: 99999.99 passes, 100000 and -0.01 fail, and null
        /// passes.
        /// </summary>
        [Range(0, 99999.99, ErrorMessage = "Price should be non negative value ")]
        public decimal? Price { get; set; }
        [Range(0, 99999.99, ErrorMessage = "Price2 should be non negative value ")]
        public decimal? Price2 { get; set; }
        [Range(0, 99999.99, ErrorMessage = "Price3 should be non negative value ")]
        public decimal? Price3 { get; set; }
        [Range(0, 99999.99, ErrorMessage = "Price4 should be non negative value ")]
        public decimal? Price4 { get; set; }
        [Range(0, 99999.99, ErrorMessage = "Stock should be non negative value ")]
        public decimal? Stock { get; set; }
        [Range(0, 99999.99)]
        public decimal? Unitcost { get; set; }
        /// <summary>
        /// The pattern must match the whole text of the number, so 7 passes, -3 fails because of
        /// its minus sign, and null passes.
        /// </summary>
        [RegularExpression(@"([0-9]+)", ErrorMessage = "NoPriceShift should be non negative value")]
        public int? NoPriceShift { get; set; }
        [StringLength(50, ErrorMessage = "Group1 should not Exceed 50 Characters")]
        public string Group1 { get; set; }
        [StringLength(50, ErrorMessage = "Group2 should not Exceed 50 Characters")]
        public string Group2 { get; set; }
        [StringLength(50, ErrorMessage = "Group3 should not Exceed 50 Characters")]
        public string Group3 { get; set; }
        [StringLength(50, ErrorMessage = "Group4 should not Exceed 50 Characters")]
        public string Group4 { get; set; }
        [StringLength(50, ErrorMessage = "Group5 should not Exceed 50 Characters")]
        public string Group5 { get; set; }
        [StringLength(16, ErrorMessage = "StockCode should not Exceed 16 Characters")]
        public string StockCode { get; set; }
        [Required(ErrorMessage = "Unit should not be empty")]
        [StringLength(10, ErrorMessage = "Unit should not Exceed 10 Characters")]
        public string Unit { get; set; }
        /// <summary>
        /// Notes has no rule, so any length is accepted.
        /// </summary>
        public string Notes { get; set; }
        [StringLength(120, ErrorMessage = "Imagepath should not Exceed 120 Characters")]
        public string Imagepath { get; set; }
        /// <summary>
        /// Unlike the other numeric fields, OnHand accepts negative values down to -99999.
        /// </summary>
        [Range(-99999, 99999, ErrorMessage = "Please Enter Valid OnHand Value. ")]
        public double? OnHand { get; set; }
    }
}
