/*
 * Carries dragged holidays together with the district they came from and whether the drop should
 * move rather than copy. It is serializable so it can travel inside a drag-and-drop data object.
 */
using System;
using System.Collections.Generic;
using PrilaVia.Model.PublicHolidays;
using System.Collections;

namespace TellaLin.HolidayEditor {
    [Serializable]
    public class HolidayClipboardData {
        private ICollection holidayCollection = new ArrayList();
        private IDistrict parent;
        private bool markedAsCut;
        public ICollection Holidays {
            get {
                return holidayCollection;
            }
        }

        /// <summary>
        /// Set by the drop target. True tells InsertObject to remove each holiday from Parent
        /// before copying it.
        /// </summary>
        public bool MarkedAsCut {
            get {
                return this.markedAsCut;
            }
            set {
                this.markedAsCut = value;
            }
        }

        public IDistrict Parent {
            get {
                return this.parent;
            }
        }

        private HolidayClipboardData() {
        }

        public HolidayClipboardData(ICollection holidays) {
            holidayCollection = holidays;
        }

        public HolidayClipboardData(ICollection holidays, IDistrict parent) {
            holidayCollection = holidays;
            this.parent = parent;
        }

        public HolidayClipboardData(ICollection holidays, IDistrict parent, Boolean markedAsCutParm) {
            holidayCollection = holidays;
            this.parent = parent;
            markedAsCut = markedAsCutParm;
        }

        /// <summary>
        /// The type serves as the data format key. The private constructor lets this build a
        /// throwaway instance just to read that type.
        /// </summary>
        public static Type GetClipboardType() {
            return new HolidayClipboardData().GetType();
        }
    }
}
