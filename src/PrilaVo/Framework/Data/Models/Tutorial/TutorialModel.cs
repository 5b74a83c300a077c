/*
 * Describes one tutorial as serializable data: a TutorialTypes value and an ordered list of
 * TutorialStep entries.
 */
using System;
using System.Collections.Generic;
using PeldaTia;
using PeldaTia.Framework.Data.Properties;
using UnityEngine;

namespace PrilaVo.Framework.Data.Models.Tutorial
{
    [Serializable]
    public class TutorialModel
    {
        /// <summary>
        /// Defaults to startFight with an empty step list. Both properties are settable, so the
        /// list can be replaced as well as edited.
        /// </summary>
        public TutorialModel()
        {
            type = TutorialTypes.startFight;
            tutorialSteps = new List<TutorialStep>();
        }

        [SerializeField] private TutorialTypes type;
        [SerializeField] private List<TutorialStep> tutorialSteps;

        public TutorialTypes Type { get => type; set => type = value; }
        public List<TutorialStep> TutorialSteps { get => tutorialSteps; set => tutorialSteps = value; }
    }
}
