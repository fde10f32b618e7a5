-- The tables, columns and server functions that the program's SQL and ORM mappers use,
-- in their plainest working form. Loaded into a local PostgreSQL for the tests (build/start-postgres.sh).
-- One section a part; each part adds to its own section.

-- 031 Infrastructure
-- The names of the room function structure levels (a project's, by depth: 030's level names) and the
-- program's preferences, read by the database error translation (application error 117: the structure
-- name at the configured depth).
CREATE TABLE IF NOT EXISTS room_function_structure_name (
    no integer NOT NULL,
    name text NOT NULL,
    project_id text,
    UNIQUE (project_id, no)
);
CREATE TABLE IF NOT EXISTS preferences (
    name text PRIMARY KEY,
    value text,
    default_value text
);

-- 004 Domain

-- DynGui form definitions: per module the flag -> group -> group element -> field tables that
-- the IDynCacheSettings queries read and the cache editor writes. Numbers are kept as text.
DO $$
DECLARE m text;
BEGIN
  FOREACH m IN ARRAY ARRAY['rfp', 'tdb', 'report', 'system', 'function_program', 'purchase', 'article'] LOOP
    EXECUTE format('CREATE TABLE %I (
      flag_no text PRIMARY KEY, name text, flag_template text, flag_position integer NOT NULL DEFAULT 0,
      placement text NOT NULL DEFAULT '''')', m || '_flag');
    EXECUTE format('CREATE TABLE %I (
      flag_no text NOT NULL REFERENCES %I ON UPDATE CASCADE ON DELETE CASCADE, group_no text NOT NULL,
      group_label text, group_help_text text, pos_row integer NOT NULL DEFAULT 1, pos_column integer NOT NULL DEFAULT 1,
      frame boolean NOT NULL DEFAULT false, group_template text,
      PRIMARY KEY (flag_no, group_no))', m || '_group', m || '_flag');
    EXECUTE format('CREATE TABLE %I (
      flag_no text NOT NULL, group_no text NOT NULL, group_element_no text NOT NULL,
      group_element_label text, group_element_help_text text, group_element_template text,
      group_element_position integer NOT NULL DEFAULT 0, label_owner_alignment integer NOT NULL DEFAULT 0,
      element_type char(1) NOT NULL DEFAULT ''T'',
      PRIMARY KEY (flag_no, group_no, group_element_no),
      FOREIGN KEY (flag_no, group_no) REFERENCES %I ON UPDATE CASCADE ON DELETE CASCADE)', m || '_group_element', m || '_group');
    EXECUTE format('CREATE TABLE %I (
      flag_no text NOT NULL, group_no text NOT NULL, group_element_no text NOT NULL, field_no text NOT NULL,
      description text, type text NOT NULL DEFAULT ''C'', default_num integer NOT NULL DEFAULT 0,
      default_logic boolean NOT NULL DEFAULT false, default_char text, data_enum text[] NOT NULL DEFAULT ''{}'',
      disabled_by text[] NOT NULL DEFAULT ''{}'', gui_num integer NOT NULL DEFAULT 0, gui_logic boolean NOT NULL DEFAULT false,
      gui_char text, is_gui boolean NOT NULL DEFAULT false, read_only boolean NOT NULL DEFAULT false, field_label text,
      field_position integer NOT NULL DEFAULT 0, field_label_show integer NOT NULL DEFAULT 1,
      ifc_propertyset_name text, ifc_property_name text, width integer NOT NULL DEFAULT 0, height integer NOT NULL DEFAULT 0,
      owner_alignment integer NOT NULL DEFAULT 0, guid text, data_type integer NOT NULL DEFAULT 0,
      PRIMARY KEY (flag_no, group_no, group_element_no, field_no),
      FOREIGN KEY (flag_no, group_no, group_element_no) REFERENCES %I ON UPDATE CASCADE ON DELETE CASCADE)',
      m || '_field', m || '_group_element');
  END LOOP;
END $$;

-- Whether a data-sheet flag is enabled; the per-user restriction to some flags is applied by the
-- client (IUserPermission.RdsFlags), so every flag is enabled here.
CREATE FUNCTION can_access_this_rfp_flag(p_flag_no text) RETURNS boolean LANGUAGE sql STABLE AS $$
  SELECT true
$$;

-- The lowest unused flag number from 10 up in the given flag table.
CREATE FUNCTION get_available_flag_number(p_relation text) RETURNS text LANGUAGE plpgsql AS $$
DECLARE n integer := 10; taken boolean;
BEGIN
  LOOP
    EXECUTE format('SELECT EXISTS (SELECT 1 FROM %I WHERE flag_no = $1)', p_relation) INTO taken USING n::text;
    EXIT WHEN NOT taken;
    n := n + 1;
  END LOOP;
  RETURN n::text;
END $$;

-- Changes the password of the signed-in database user.
CREATE FUNCTION change_pw(p_password text) RETURNS void LANGUAGE plpgsql AS $$
BEGIN
  EXECUTE format('ALTER ROLE %I PASSWORD %L', current_user, p_password);
END $$;

-- View filters of room groups (zones): the data-sheet elements shown per room group type (by name).
CREATE TABLE rfp_zone_view (
  type text NOT NULL, flag_no text NOT NULL, group_no text NOT NULL, group_element_no text NOT NULL,
  PRIMARY KEY (type, flag_no, group_no, group_element_no));

-- Calculated attribute columns (CompositeAttributeMapper).
CREATE TABLE composite_attribute (
  id serial PRIMARY KEY, target_type text NOT NULL, columns varchar[] NOT NULL DEFAULT '{}', picture text,
  name text, displaygroup text, tooltip text, position integer NOT NULL DEFAULT 0, show_in_pane boolean NOT NULL DEFAULT false);

-- Cloud models linked to Revit models (CloudModelMapper).
CREATE TABLE cloud_model (
  id serial PRIMARY KEY, cloud_urn text, revit_model_id text, parent_revit_model_id text, project_id text);

-- The domain items (mappers in 004): project, users, firms, articles and their levels, products,
-- rooms and their levels, templates and groups, occurrences, systems and reports.
CREATE TABLE project (id text PRIMARY KEY, name text);
CREATE TABLE users (username text PRIMARY KEY, full_name text);
CREATE TABLE supplier (supplier_id serial PRIMARY KEY, name text, organization_no text);
CREATE TABLE responsibility (code text PRIMARY KEY, name text);
-- The legacy responsibility choices (030 Project.ArticleResponsibility).
CREATE TABLE article_responsibility (responsibility text PRIMARY KEY, name text);
CREATE TABLE article_func_structure (id serial PRIMARY KEY, no text, name text, parent integer REFERENCES article_func_structure);
-- The names of the depths of the article function structure (ArticleGroupNameMapper), by depth.
CREATE TABLE article_func_structure_name (no integer PRIMARY KEY, name text NOT NULL);
-- The description fields and the measurement kinds of rooms (RoomCoreFieldMapper, RoomMeasurementFieldMapper), the description fields of room templates (RoomTemplateCoreFieldMapper).
CREATE TABLE room_description_field (id serial PRIMARY KEY, name text NOT NULL, position integer NOT NULL DEFAULT 0, read_only boolean NOT NULL DEFAULT false);
CREATE TABLE standard_room_description_field (id serial PRIMARY KEY, name text NOT NULL, position integer NOT NULL DEFAULT 0, read_only boolean NOT NULL DEFAULT false);
CREATE TABLE room_measurement_type (id serial PRIMARY KEY, name text NOT NULL, position integer NOT NULL DEFAULT 0, read_only boolean NOT NULL DEFAULT false);
-- Budget groups (BudgetGroupMapper), by number.
CREATE TABLE budget_group (no text PRIMARY KEY, name text);
CREATE TABLE article (
  article_id serial PRIMARY KEY, no text, name text, level_id integer REFERENCES article_func_structure,
  responsibility text REFERENCES responsibility, budget_group text REFERENCES budget_group, bim_id text,
  parent_id integer REFERENCES article);
-- The article rows as the make-child command (042 MakeChildCommand) writes them.
CREATE VIEW article_table AS SELECT * FROM article;
-- The sub-articles of articles (the article dialogs' "with sub-articles" filter).
CREATE TABLE article_sub_article (parent_id integer NOT NULL REFERENCES article ON DELETE CASCADE,
  sub_id integer NOT NULL REFERENCES article ON DELETE CASCADE, quantity numeric, quantity_calculate boolean, PRIMARY KEY (parent_id, sub_id));
-- The tender tree's groups (TenderGroupMapper): parent null at the top.
CREATE TABLE article_tender_structure (level_id serial PRIMARY KEY, parent integer REFERENCES article_tender_structure ON DELETE CASCADE,
  no text, name text, tender_demands text, type text);
CREATE TABLE offered_article (
  offered_article_id serial PRIMARY KEY, article_id integer REFERENCES article ON DELETE CASCADE, article_no text, article_name text,
  tender_id integer, article_model text, fabricate text, comment text, currency text, price numeric,
  manufacturer_id integer REFERENCES supplier, supplier_id integer REFERENCES supplier, responsibility text REFERENCES responsibility);
-- The kinds of sub-article links of articles (SubArticleCategoryMapper).
CREATE TABLE article_sub_category (id serial PRIMARY KEY, name text NOT NULL);
CREATE TABLE product (
  id serial PRIMARY KEY, no text, name text, model text, fabricate text, article_id integer REFERENCES article ON DELETE CASCADE,
  supplier_id integer REFERENCES supplier, manufacturer_id integer REFERENCES supplier);
CREATE TABLE room_function_structure (
  id serial PRIMARY KEY, project_id text, no text, name text, parent integer REFERENCES room_function_structure);
CREATE TABLE standard_room (
  id serial PRIMARY KEY, room_func_no text, name text, description text, rfp_type integer NOT NULL DEFAULT 0,
  rfp_standard_room integer);
CREATE TABLE room (
  id serial PRIMARY KEY, level integer REFERENCES room_function_structure, room_func_no text, name text, description text,
  rfp_type integer NOT NULL DEFAULT 0, rfp_standard_room integer, deleted boolean NOT NULL DEFAULT false,
  room_project_id text);
CREATE TABLE zone_type (id serial PRIMARY KEY, name text NOT NULL UNIQUE, description text);
CREATE TABLE zone (
  id serial PRIMARY KEY, zone_type integer NOT NULL REFERENCES zone_type ON DELETE CASCADE, name text NOT NULL, description text,
  color text, gross_net_factor numeric NOT NULL DEFAULT 1);
CREATE TABLE occurrence_owner (code text PRIMARY KEY, name text);
CREATE TABLE occurrence_priority (code text PRIMARY KEY, name text);
-- The currencies prices are given in (CurrencyMapper) and the stored list settings
-- (ListSettingMapper); the item cache preloads both at the start (CommonWarmUp).
CREATE TABLE currency (code text PRIMARY KEY, name text);
CREATE TABLE list_setting (name text PRIMARY KEY, value text);
CREATE TABLE occurrence (
  occurrence_id serial PRIMARY KEY, occurrence_no text, article_id integer REFERENCES article, room_id integer REFERENCES room,
  quantity numeric NOT NULL DEFAULT 1, existing_quantity numeric NOT NULL DEFAULT 0,
  equipment_list_type_id integer, parent_occurrence_id integer REFERENCES occurrence ON DELETE CASCADE);
CREATE TABLE standard_room_occurrence (
  id serial PRIMARY KEY, standard_room_id integer REFERENCES standard_room ON DELETE CASCADE, article_id integer REFERENCES article,
  quantity numeric NOT NULL DEFAULT 1, existing_quantity numeric NOT NULL DEFAULT 0);
CREATE TABLE tdb_system (id serial PRIMARY KEY, project_id text, no text, name text, guid text, system_component_id integer REFERENCES occurrence ON DELETE SET NULL);
-- The primary system of an occurrence (Occurrence.PrimarySystemId): at most one per occurrence.
CREATE TABLE primary_system (occurrence_id integer PRIMARY KEY REFERENCES occurrence ON DELETE CASCADE, system_id integer NOT NULL REFERENCES tdb_system ON DELETE CASCADE);
-- The technical systems an occurrence is a member of (SystemOccurrenceMapMapper).
CREATE TABLE system_occurrence_map (
  id serial PRIMARY KEY, system_id integer NOT NULL REFERENCES tdb_system ON DELETE CASCADE,
  occurrence_id integer NOT NULL REFERENCES occurrence ON DELETE CASCADE);
CREATE TABLE report_level (id serial PRIMARY KEY, name text, parent_id integer NOT NULL DEFAULT 0, built_in boolean NOT NULL DEFAULT false);
CREATE TABLE report (
  id serial PRIMARY KEY, name text, flag_no text, module text, shared boolean NOT NULL DEFAULT false,
  built_in boolean NOT NULL DEFAULT false, created_by text, static_choices text, rdl text, parent_id integer NOT NULL DEFAULT 0);

-- Existing (reused) equipment (030 ExistingArticle, 004 ExistingEquipmentMapper); the status is kept by its name.
CREATE TABLE article_existing_equipment_status (name text PRIMARY KEY);
CREATE TABLE article_existing_equipment (
  id serial PRIMARY KEY, project_id text, status text REFERENCES article_existing_equipment_status, article_model text,
  current_room text, current_building text, article_name text, article_code text, manufacture text, supplier text,
  price numeric, value numeric, barcode bigint, transfer_cost numeric, purcase_date date, registration_no text,
  upgrade_cost numeric, comment text, room_id integer, article_id integer, quantity_id integer DEFAULT 0,
  current_level_1 text, current_level_2 text, current_level_3 text, different_spec boolean DEFAULT false,
  different_spec_comment text);

-- Stored DynGui values of existing equipment (ExistingEquipmentDataMapper reads the view, writes the table).
CREATE TABLE existing_article_data (
  existing_article_id integer NOT NULL, flag_no text NOT NULL, group_no text NOT NULL, group_element_no text NOT NULL,
  field_no text NOT NULL, text_data text, numeric_data numeric, logical_data boolean, html_data text,
  PRIMARY KEY (existing_article_id, flag_no, group_no, group_element_no, field_no));
CREATE VIEW existing_article_data_view AS SELECT * FROM existing_article_data;

-- Pictures of items (the *ImageMapper types): one row a picture, in the item's order.
CREATE TABLE article_image (id serial PRIMARY KEY, article_id integer NOT NULL, position integer NOT NULL DEFAULT 0, note text, username text, time timestamp NOT NULL DEFAULT now(), image bytea);
CREATE TABLE occurrence_image (id serial PRIMARY KEY, occurrence_id integer NOT NULL, position integer NOT NULL DEFAULT 0, note text, username text, time timestamp NOT NULL DEFAULT now(), image bytea);
CREATE TABLE offered_article_image (id serial PRIMARY KEY, offered_article_id integer NOT NULL, position integer NOT NULL DEFAULT 0, note text, username text, time timestamp NOT NULL DEFAULT now(), image bytea);
CREATE TABLE project_image (id serial PRIMARY KEY, project_id text NOT NULL, position integer NOT NULL DEFAULT 0, note text, username text, time timestamp NOT NULL DEFAULT now(), image bytea);
CREATE TABLE room_image (id serial PRIMARY KEY, room_id integer NOT NULL, position integer NOT NULL DEFAULT 0, note text, username text, time timestamp NOT NULL DEFAULT now(), image bytea);
CREATE TABLE room_function_structure_image (id serial PRIMARY KEY, level_id integer NOT NULL, position integer NOT NULL DEFAULT 0, note text, username text, time timestamp NOT NULL DEFAULT now(), image bytea);
CREATE TABLE standard_room_image (id serial PRIMARY KEY, room_id integer NOT NULL, position integer NOT NULL DEFAULT 0, note text, username text, time timestamp NOT NULL DEFAULT now(), image bytea);

-- IFC import configurations of technical systems (Domain.Ifc mappers).
CREATE TABLE tdb_ifc_import_configuration (id serial PRIMARY KEY, name text NOT NULL, domain text NOT NULL);
CREATE TABLE tdb_ifc_import_component_configuration (
  id serial PRIMARY KEY, configuration integer REFERENCES tdb_ifc_import_configuration ON DELETE CASCADE, ifc_classes text);
CREATE TABLE tdb_ifc_import_component_attribute_configuration (
  id serial PRIMARY KEY, comp_configuration integer REFERENCES tdb_ifc_import_component_configuration ON DELETE CASCADE,
  ifc_attribute text NOT NULL, tdb_attribute text, type text NOT NULL);

-- Room names with the description rooms of that name are given (RoomNameDescriptionMapper).
CREATE TABLE room_name_description (id serial PRIMARY KEY, name text NOT NULL, description text);

-- Kinds of equipment lists (EquipmentListTypeMapper).
CREATE TABLE equipment_list_type (id serial PRIMARY KEY, name text NOT NULL);
-- The categories of a kind of equipment list, in their order (029 StandardRoomEquipmentExcelImportDialog).
CREATE TABLE equipment_list_category (
  id serial PRIMARY KEY, name text NOT NULL, equipment_list_type_id integer NOT NULL REFERENCES equipment_list_type ON DELETE CASCADE,
  position integer NOT NULL DEFAULT 0);
-- The responsibilities whose articles a kind of equipment list holds (EquipmentListType.Responsibilities); none: any.
CREATE TABLE equipment_list_type_responsibility_map (
  equipment_list_type_id integer NOT NULL REFERENCES equipment_list_type ON DELETE CASCADE, responsibility text NOT NULL REFERENCES responsibility,
  PRIMARY KEY (equipment_list_type_id, responsibility));
-- The equipment lists of rooms, one a room and kind (Room.EquipmentLists): type 1 unique, 2 from a template.
CREATE TABLE room_equipment_type (
  room_id integer NOT NULL REFERENCES room ON DELETE CASCADE, equipment_list_type_id integer NOT NULL REFERENCES equipment_list_type ON DELETE CASCADE,
  type integer NOT NULL DEFAULT 1, standard_room_id integer, created timestamp NOT NULL DEFAULT now(), created_by text NOT NULL DEFAULT current_user,
  PRIMARY KEY (room_id, equipment_list_type_id));
-- Gives a room a unique equipment list of a kind, or makes its list of that kind unique (Room.CreateUniqueEquipment, EquipmentListService).
CREATE FUNCTION create_unique_equipment(p_room_id integer, p_equipment_list_type_id integer) RETURNS boolean LANGUAGE sql AS $$
  INSERT INTO room_equipment_type (room_id, equipment_list_type_id, type) VALUES (p_room_id, p_equipment_list_type_id, 1)
  ON CONFLICT (room_id, equipment_list_type_id) DO UPDATE SET type = 1, standard_room_id = NULL;
  SELECT true;
$$;
-- The legacy room as it loads (Room.Load, the room searches): its surface-treatment status, its level's
-- gross/net factor, and the status texts of its requirements, surface treatments and equipment lists,
-- each the type as text ('0' none), the value RoomAttributeBuilder's status search compares.
ALTER TABLE room ADD COLUMN IF NOT EXISTS created timestamp DEFAULT now(), ADD COLUMN IF NOT EXISTS created_by text DEFAULT current_user,
  ADD COLUMN IF NOT EXISTS rfp_created timestamp, ADD COLUMN IF NOT EXISTS rfp_created_by text,
  ADD COLUMN IF NOT EXISTS equipment_created timestamp, ADD COLUMN IF NOT EXISTS equipment_created_by text,
  ADD COLUMN IF NOT EXISTS room_surface_treatment_type integer NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS room_surface_treatment_standard_room integer,
  ADD COLUMN IF NOT EXISTS room_surface_treatment_created timestamp, ADD COLUMN IF NOT EXISTS room_surface_treatment_created_by text;
ALTER TABLE room_function_structure ADD COLUMN IF NOT EXISTS gross_net_factor numeric;
CREATE FUNCTION room_rfp_type(p_room_id integer) RETURNS text LANGUAGE sql STABLE AS $$
  SELECT rfp_type::text FROM room WHERE id = p_room_id;
$$;
CREATE FUNCTION room_surface_treatment_type(p_room_id integer) RETURNS text LANGUAGE sql STABLE AS $$
  SELECT room_surface_treatment_type::text FROM room WHERE id = p_room_id;
$$;
CREATE FUNCTION room_equipment_type(p_room_id integer, p_equipment_list_type_id integer) RETURNS text LANGUAGE sql STABLE AS $$
  SELECT COALESCE((SELECT type FROM room_equipment_type WHERE room_id = p_room_id AND equipment_list_type_id = p_equipment_list_type_id), 0)::text;
$$;

-- Files (FileMapper, FilePropertyMapper) and the file classification tree (FileClassificationMapper):
-- a file may be filed under any number of classifications; the helper view gives each
-- classification's path from the root (names joined with ' / ').
CREATE TABLE file_classification (id serial PRIMARY KEY, name text NOT NULL, parent_id integer NOT NULL DEFAULT 0, position integer NOT NULL DEFAULT 0);
CREATE VIEW file_classification_tree_path_helper AS
  WITH RECURSIVE tree (id, full_path) AS (
    SELECT id, name FROM file_classification WHERE parent_id = 0
    UNION ALL
    SELECT c.id, tree.full_path || ' / ' || c.name FROM file_classification c JOIN tree ON c.parent_id = tree.id)
  SELECT id, full_path FROM tree;
CREATE TABLE file (
  fileid serial PRIMARY KEY, document_name text NOT NULL, document_type text, description text,
  size integer NOT NULL DEFAULT 0, compressed_size integer NOT NULL DEFAULT 0, revision integer NOT NULL DEFAULT 0,
  uploaded timestamp NOT NULL DEFAULT now(), uploaded_by text DEFAULT current_user,
  updated timestamp NOT NULL DEFAULT now(), updated_by text DEFAULT current_user);
CREATE TABLE file_classification_map (
  fileid integer NOT NULL REFERENCES file ON DELETE CASCADE,
  classification_id integer NOT NULL REFERENCES file_classification ON DELETE CASCADE,
  PRIMARY KEY (fileid, classification_id));

-- The files of each kind of item (ArticleFileMapper ... ProjectFileMapper, ResponsibilityFileMapper, TdbFileMapper):
-- one table a kind, inheriting the file columns (and ids) of file, so file holds every file;
-- the items a file is attached to in <table>_map and its classifications in <table>_classification_map.
CREATE TABLE article_file (PRIMARY KEY (fileid)) INHERITS (file);
CREATE TABLE article_file_map (fileid integer NOT NULL REFERENCES article_file ON DELETE CASCADE, article_id integer NOT NULL REFERENCES article ON DELETE CASCADE, PRIMARY KEY (fileid, article_id));
CREATE TABLE article_file_classification_map (fileid integer NOT NULL REFERENCES article_file ON DELETE CASCADE, classification_id integer NOT NULL REFERENCES file_classification ON DELETE CASCADE, PRIMARY KEY (fileid, classification_id));
CREATE TABLE occurrence_file (PRIMARY KEY (fileid)) INHERITS (file);
CREATE TABLE occurrence_file_map (fileid integer NOT NULL REFERENCES occurrence_file ON DELETE CASCADE, occurrence_id integer NOT NULL REFERENCES occurrence ON DELETE CASCADE, PRIMARY KEY (fileid, occurrence_id));
CREATE TABLE occurrence_file_classification_map (fileid integer NOT NULL REFERENCES occurrence_file ON DELETE CASCADE, classification_id integer NOT NULL REFERENCES file_classification ON DELETE CASCADE, PRIMARY KEY (fileid, classification_id));
CREATE TABLE offered_article_file (PRIMARY KEY (fileid)) INHERITS (file);
CREATE TABLE offered_article_file_map (fileid integer NOT NULL REFERENCES offered_article_file ON DELETE CASCADE, offered_article_id integer NOT NULL REFERENCES offered_article ON DELETE CASCADE, PRIMARY KEY (fileid, offered_article_id));
CREATE TABLE offered_article_file_classification_map (fileid integer NOT NULL REFERENCES offered_article_file ON DELETE CASCADE, classification_id integer NOT NULL REFERENCES file_classification ON DELETE CASCADE, PRIMARY KEY (fileid, classification_id));
CREATE TABLE system_file (PRIMARY KEY (fileid)) INHERITS (file);
CREATE TABLE system_file_map (fileid integer NOT NULL REFERENCES system_file ON DELETE CASCADE, system_id integer NOT NULL REFERENCES tdb_system ON DELETE CASCADE, PRIMARY KEY (fileid, system_id));
CREATE TABLE system_file_classification_map (fileid integer NOT NULL REFERENCES system_file ON DELETE CASCADE, classification_id integer NOT NULL REFERENCES file_classification ON DELETE CASCADE, PRIMARY KEY (fileid, classification_id));
CREATE TABLE room_file (PRIMARY KEY (fileid)) INHERITS (file);
CREATE TABLE room_file_map (fileid integer NOT NULL REFERENCES room_file ON DELETE CASCADE, room_id integer NOT NULL REFERENCES room ON DELETE CASCADE, PRIMARY KEY (fileid, room_id));
CREATE TABLE room_file_classification_map (fileid integer NOT NULL REFERENCES room_file ON DELETE CASCADE, classification_id integer NOT NULL REFERENCES file_classification ON DELETE CASCADE, PRIMARY KEY (fileid, classification_id));
CREATE TABLE standard_room_file (PRIMARY KEY (fileid)) INHERITS (file);
CREATE TABLE standard_room_file_map (fileid integer NOT NULL REFERENCES standard_room_file ON DELETE CASCADE, room_id integer NOT NULL REFERENCES standard_room ON DELETE CASCADE, PRIMARY KEY (fileid, room_id));
CREATE TABLE standard_room_file_classification_map (fileid integer NOT NULL REFERENCES standard_room_file ON DELETE CASCADE, classification_id integer NOT NULL REFERENCES file_classification ON DELETE CASCADE, PRIMARY KEY (fileid, classification_id));
CREATE TABLE room_function_structure_file (PRIMARY KEY (fileid)) INHERITS (file);
CREATE TABLE room_function_structure_file_map (fileid integer NOT NULL REFERENCES room_function_structure_file ON DELETE CASCADE, level_id integer NOT NULL REFERENCES room_function_structure ON DELETE CASCADE, PRIMARY KEY (fileid, level_id));
CREATE TABLE room_function_structure_file_classification_map (fileid integer NOT NULL REFERENCES room_function_structure_file ON DELETE CASCADE, classification_id integer NOT NULL REFERENCES file_classification ON DELETE CASCADE, PRIMARY KEY (fileid, classification_id));
CREATE TABLE project_file (PRIMARY KEY (fileid)) INHERITS (file);
CREATE TABLE project_file_map (fileid integer NOT NULL REFERENCES project_file ON DELETE CASCADE, project_id text NOT NULL REFERENCES project ON DELETE CASCADE, PRIMARY KEY (fileid, project_id));
CREATE TABLE project_file_classification_map (fileid integer NOT NULL REFERENCES project_file ON DELETE CASCADE, classification_id integer NOT NULL REFERENCES file_classification ON DELETE CASCADE, PRIMARY KEY (fileid, classification_id));
CREATE TABLE article_responsibility_file (responsibility text REFERENCES responsibility ON DELETE CASCADE, PRIMARY KEY (fileid)) INHERITS (file);
CREATE TABLE article_responsibility_file_classification_map (fileid integer NOT NULL REFERENCES article_responsibility_file ON DELETE CASCADE, classification_id integer NOT NULL REFERENCES file_classification ON DELETE CASCADE, PRIMARY KEY (fileid, classification_id));
CREATE TABLE tdb_file (project_id text REFERENCES project ON DELETE CASCADE, PRIMARY KEY (fileid)) INHERITS (file);


-- Classifications (ClassificationTypeMapper, ClassificationEntryMapper, ClassificationEntryFilters):
-- the types, their codes, which code each article and system has of a type, and the codes the
-- signed-in user may set. permission is the level the users have over a type's codes (1 full ...
-- 5 none, plainest form: one level a type for every user); a row with a null id marks a type
-- that may be left unset.
CREATE TABLE classification_type (id serial PRIMARY KEY, name text NOT NULL,
  is_item_classification boolean NOT NULL DEFAULT false, is_system_classification boolean NOT NULL DEFAULT false,
  is_number_giving boolean NOT NULL DEFAULT false, is_status boolean NOT NULL DEFAULT false,
  is_type_classification boolean NOT NULL DEFAULT false,
  permission integer NOT NULL DEFAULT 1, may_be_unset boolean NOT NULL DEFAULT true);
CREATE TABLE classification_entry (id serial PRIMARY KEY, type_id integer NOT NULL REFERENCES classification_type ON DELETE CASCADE,
  code text NOT NULL, name text, description text, parent_id integer REFERENCES classification_entry, UNIQUE (type_id, code));
CREATE TABLE article_classification (article_id integer NOT NULL, classification_type_id integer NOT NULL REFERENCES classification_type ON DELETE CASCADE,
  classification_entry_id integer NOT NULL REFERENCES classification_entry ON DELETE CASCADE, PRIMARY KEY (article_id, classification_type_id));
CREATE TABLE system_classification (system_id integer NOT NULL REFERENCES tdb_system ON DELETE CASCADE, classification_type_id integer NOT NULL REFERENCES classification_type ON DELETE CASCADE,
  classification_entry_id integer NOT NULL REFERENCES classification_entry ON DELETE CASCADE, PRIMARY KEY (system_id, classification_type_id));
CREATE VIEW classification_entry_user_can_set_view AS
  SELECT e.id, e.type_id, t.permission FROM classification_entry e JOIN classification_type t ON t.id = e.type_id
  UNION ALL
  SELECT NULL::integer, t.id, t.permission FROM classification_type t WHERE t.may_be_unset;

-- The change history of each kind of item (LogEntryBase and its *LogEntryMapper types): one row a
-- change of a field, with the user, note, change list (change_list.id) and source of the save.
CREATE TABLE log_article (id serial PRIMARY KEY, time timestamp NOT NULL DEFAULT now(), username text DEFAULT current_user, action text, field text,
  old_value text, new_value text, note text, change_list integer, source text, article_id integer);
CREATE TABLE log_occurrence (id serial PRIMARY KEY, time timestamp NOT NULL DEFAULT now(), username text DEFAULT current_user, action text, field text,
  old_value text, new_value text, note text, change_list integer, source text, occurrence_id integer);
CREATE TABLE log_room (id serial PRIMARY KEY, time timestamp NOT NULL DEFAULT now(), username text DEFAULT current_user, action text, field text,
  old_value text, new_value text, note text, change_list integer, source text, room integer);
CREATE TABLE log_standard_room (id serial PRIMARY KEY, time timestamp NOT NULL DEFAULT now(), username text DEFAULT current_user, action text, field text,
  old_value text, new_value text, note text, change_list integer, source text, standard_room integer);
CREATE TABLE log_room_function_structure (id serial PRIMARY KEY, time timestamp NOT NULL DEFAULT now(), username text DEFAULT current_user, action text, field text,
  old_value text, new_value text, note text, change_list integer, source text, room_function_structure integer);
CREATE TABLE log_project (id serial PRIMARY KEY, time timestamp NOT NULL DEFAULT now(), username text DEFAULT current_user, action text, field text,
  old_value text, new_value text, note text, change_list integer, source text, project_id text);
CREATE TABLE log_system (id serial PRIMARY KEY, time timestamp NOT NULL DEFAULT now(), username text DEFAULT current_user, action text, field text,
  old_value text, new_value text, note text, change_list integer, source text, system_id integer);
CREATE TABLE log_file (id serial PRIMARY KEY, time timestamp NOT NULL DEFAULT now(), username text DEFAULT current_user, action text, field text,
  old_value text, new_value text, note text, change_list integer, source text, file_id integer, file_revision integer);

-- Whether an article is to be placed in the model: the occurrence comparison (033) states its
-- rows by it.
ALTER TABLE article ADD COLUMN to_be_modeled boolean NOT NULL DEFAULT false;

-- 005 DomainServices

-- The versions of products and of their DynGui values (ProductCoreLogManager, ProductDynGuiLogManager
-- read them through DbItemMapperVersionBuilder): each save ends the row's current version
-- (version_end 'infinity') and adds the new one; a delete only ends it.
CREATE TABLE offered_article_data (
  offered_article_id integer NOT NULL, flag_no text NOT NULL, group_no text NOT NULL, group_element_no text NOT NULL,
  field_no text NOT NULL, text_data text, numeric_data numeric, logical_data boolean, html_data text,
  PRIMARY KEY (offered_article_id, flag_no, group_no, group_element_no, field_no));
CREATE TABLE offered_article_version (LIKE offered_article,
  version_start timestamp NOT NULL DEFAULT now(), version_end timestamp NOT NULL DEFAULT 'infinity', username text DEFAULT current_user);
CREATE TABLE offered_article_data_version (LIKE offered_article_data,
  version_start timestamp NOT NULL DEFAULT now(), version_end timestamp NOT NULL DEFAULT 'infinity', username text DEFAULT current_user);
CREATE FUNCTION offered_article_versioning() RETURNS trigger LANGUAGE plpgsql AS $$
BEGIN
  IF TG_OP <> 'INSERT' THEN
    UPDATE offered_article_version SET version_end = clock_timestamp()
      WHERE offered_article_id = OLD.offered_article_id AND version_end = 'infinity';
  END IF;
  IF TG_OP <> 'DELETE' THEN
    INSERT INTO offered_article_version SELECT (jsonb_populate_record(NULL::offered_article_version, to_jsonb(NEW)
      || jsonb_build_object('version_start', clock_timestamp(), 'version_end', 'infinity', 'username', current_user))).*;
  END IF;
  RETURN NULL;
END $$;
CREATE TRIGGER offered_article_versioning AFTER INSERT OR UPDATE OR DELETE ON offered_article
  FOR EACH ROW EXECUTE FUNCTION offered_article_versioning();
CREATE FUNCTION offered_article_data_versioning() RETURNS trigger LANGUAGE plpgsql AS $$
BEGIN
  IF TG_OP <> 'INSERT' THEN
    UPDATE offered_article_data_version SET version_end = clock_timestamp()
      WHERE offered_article_id = OLD.offered_article_id AND flag_no = OLD.flag_no AND group_no = OLD.group_no
        AND group_element_no = OLD.group_element_no AND field_no = OLD.field_no AND version_end = 'infinity';
  END IF;
  IF TG_OP <> 'DELETE' THEN
    INSERT INTO offered_article_data_version SELECT NEW.*, clock_timestamp();
  END IF;
  RETURN NULL;
END $$;
CREATE TRIGGER offered_article_data_versioning AFTER INSERT OR UPDATE OR DELETE ON offered_article_data
  FOR EACH ROW EXECUTE FUNCTION offered_article_data_versioning();

-- Room groups (zones) of rooms and room templates, one per zone type (RoomMapper's extra relation, the
-- legacy room import); zone_type_sums_by_id gives per zone of a type the project's room counts and area
-- sums (RoomGroupService.GetRoomGroupAreas): gross is the programmed area times the zone's gross/net factor.
CREATE TABLE zone_room_map (room integer NOT NULL REFERENCES room ON DELETE CASCADE, zone_type integer NOT NULL REFERENCES zone_type ON DELETE CASCADE,
  zone integer NOT NULL REFERENCES zone ON DELETE CASCADE, PRIMARY KEY (room, zone_type));
CREATE TABLE zone_std_room_map (room integer NOT NULL REFERENCES standard_room ON DELETE CASCADE, zone_type integer NOT NULL REFERENCES zone_type ON DELETE CASCADE,
  zone integer NOT NULL REFERENCES zone ON DELETE CASCADE, PRIMARY KEY (room, zone_type));
CREATE FUNCTION zone_type_sums_by_id(type_id integer, project text)
  RETURNS TABLE (id integer, no_rooms integer, no_std_rooms integer, sum_programmed numeric, sum_programmed_gross numeric, sum_aqtual numeric)
  LANGUAGE plpgsql STABLE AS $$
BEGIN
  RETURN QUERY
  SELECT z.id,
         (SELECT count(*)::integer FROM zone_room_map m JOIN room r ON r.id = m.room JOIN room_function_structure rfs ON rfs.id = r.level
           WHERE m.zone = z.id AND rfs.project_id = project AND NOT r.deleted),
         (SELECT count(*)::integer FROM zone_std_room_map s WHERE s.zone = z.id),
         COALESCE(a.programmed, 0), COALESCE(a.programmed, 0) * z.gross_net_factor, COALESCE(a.actual, 0)
    FROM zone z
    LEFT JOIN LATERAL (SELECT sum(r.programmed_sqm) AS programmed, sum(r.actual_sqm) AS actual
                         FROM zone_room_map m JOIN room r ON r.id = m.room JOIN room_function_structure rfs ON rfs.id = r.level
                        WHERE m.zone = z.id AND rfs.project_id = project AND NOT r.deleted) a ON true
   WHERE z.zone_type = type_id;
END $$;

-- IFC GUIDs of occurrences (OccurrenceIfcGuidPersister/Provider); a GUID belongs to one occurrence.
CREATE TABLE occurrence_guid (
  occurrence_id integer NOT NULL, ifc_guid text NOT NULL,
  CONSTRAINT occurrence_guid_ifc_guid_key UNIQUE (ifc_guid));

-- Result of comparing the occurrences of two rooms (OccurrenceComparisonResult, mapped by Npgsql).
CREATE TYPE occurrence_comparison_status AS ENUM ('Equal', 'Different', 'OnlyInSource', 'OnlyInTarget');
CREATE TYPE occurrence_comparison_result AS (
  source_occurrence_id integer, target_occurrence_id integer, status occurrence_comparison_status);

-- 007 TorvozaGaltenixSettings
-- The project's logos (LogoEditDetailViewModel; 030 ProjectImageLarge reads image_large).
ALTER TABLE project ADD COLUMN image_small bytea, ADD COLUMN image_small2 bytea, ADD COLUMN image_large bytea, ADD COLUMN image_large_print bytea;

-- 017 FrontendInfrastructure
-- One row per project login (LoginLogger): the project and the client name with its version.
CREATE TABLE user_log (id serial PRIMARY KEY, project_id text NOT NULL, client text, user_name text NOT NULL DEFAULT current_user, logged_at timestamptz NOT NULL DEFAULT now());
-- The schema version of this database (SqlSchemaVersion reads the highest; the login refuses a
-- database older than the client's RequiredVersion).
CREATE TABLE sql_schema_version (version integer NOT NULL, applied_at timestamptz NOT NULL DEFAULT now());
INSERT INTO sql_schema_version (version) VALUES (1);

-- 030 TorvozaGaltenixClasses
-- The priorities of the articles of a room (Project's priority list; ProjectBase.GetDefaultPriority
-- falls back to the lowest).
CREATE TABLE article_room_priority (priority text PRIMARY KEY, description text);
-- The owners a room's purchased article may have (Project.ArticleOwner: the owner choices of a placement).
CREATE TABLE article_room_owner (name text PRIMARY KEY);
-- Zone types as the legacy zone tree keeps them (ZoneType: keyed by name, with a classification).
ALTER TABLE zone_type ADD COLUMN classification_type text, ADD COLUMN classification_url text,
  ADD COLUMN created timestamp DEFAULT now(), ADD COLUMN created_by text DEFAULT current_user;
-- Rooms created by the room import (ImportRoom.Save) with their measurements.
ALTER TABLE room ADD COLUMN IF NOT EXISTS drawing_no text, ADD COLUMN IF NOT EXISTS drawing_name text,
  ADD COLUMN IF NOT EXISTS arcitect_no text, ADD COLUMN IF NOT EXISTS user_room_no text,
  ADD COLUMN IF NOT EXISTS programmed_sqm numeric, ADD COLUMN IF NOT EXISTS actual_sqm numeric,
  ADD COLUMN IF NOT EXISTS room_note text, ADD COLUMN IF NOT EXISTS treatment_circumference numeric,
  ADD COLUMN IF NOT EXISTS treatment_height numeric;
CREATE TABLE IF NOT EXISTS room_measurement (room_id integer NOT NULL REFERENCES room ON DELETE CASCADE,
  type integer NOT NULL, value numeric);
-- The requirement (RFP) and surface-treatment values of rooms and standard rooms (RFPFieldData,
-- RoomLevelFieldData, Room.Delete*); a room's data-sheet status is room.rfp_type / room_surface_treatment_type
-- (IRFPType: 0 none, 1 unique, 2 a standard room's, 3 derived from one).
CREATE TABLE IF NOT EXISTS rfp_data_room (room integer NOT NULL REFERENCES room ON DELETE CASCADE, flag_no text NOT NULL, group_no text NOT NULL,
  group_element_no text NOT NULL, field_no text NOT NULL, text_data text, numeric_data numeric, logical_data boolean, html_data text);
CREATE TABLE IF NOT EXISTS rfp_data_std_room (room integer NOT NULL REFERENCES standard_room ON DELETE CASCADE, flag_no text NOT NULL, group_no text NOT NULL,
  group_element_no text NOT NULL, field_no text NOT NULL, text_data text, numeric_data numeric, logical_data boolean, html_data text);
CREATE TABLE IF NOT EXISTS room_surface_treatment_data_room (LIKE rfp_data_room);
CREATE TABLE IF NOT EXISTS room_surface_treatment_data_std_room (LIKE rfp_data_std_room);
-- Gives a room its requirements (Room.CreateUniqueRFP/CreateStandardRFP/CreateDerivedRFP/CreateCopiedRFP):
-- its own (1), a standard room's (2), its own over a standard room's (3), or its own copied from a standard room's (1).
CREATE OR REPLACE FUNCTION set_room_rfp(p_room_id integer, p_type integer, p_standard_room integer) RETURNS boolean LANGUAGE sql AS $$
  UPDATE room SET rfp_type = p_type, rfp_standard_room = p_standard_room, rfp_created = now(), rfp_created_by = current_user WHERE id = p_room_id;
  SELECT true;
$$;
CREATE OR REPLACE FUNCTION create_unique_rfp(p_room_id integer) RETURNS boolean LANGUAGE sql AS $$ SELECT set_room_rfp(p_room_id, 1, NULL) $$;
CREATE OR REPLACE FUNCTION create_inherited_rfp(p_room_id text, p_std integer) RETURNS boolean LANGUAGE sql AS $$ SELECT set_room_rfp(p_room_id::integer, 2, p_std) $$;
CREATE OR REPLACE FUNCTION create_dependent_rfp(p_room_id text, p_std integer) RETURNS boolean LANGUAGE sql AS $$ SELECT set_room_rfp(p_room_id::integer, 3, p_std) $$;
CREATE OR REPLACE FUNCTION create_copied_rfp(p_room_id text, p_std integer) RETURNS boolean LANGUAGE sql AS $$
  INSERT INTO rfp_data_room (room, flag_no, group_no, group_element_no, field_no, text_data, numeric_data, logical_data, html_data)
    SELECT p_room_id::integer, flag_no, group_no, group_element_no, field_no, text_data, numeric_data, logical_data, html_data FROM rfp_data_std_room WHERE room = p_std;
  SELECT set_room_rfp(p_room_id::integer, 1, NULL);
$$;
-- Takes a room's requirements away with their values (Room.DeleteRFP).
CREATE OR REPLACE FUNCTION delete_rfp(p_room_id integer) RETURNS boolean LANGUAGE sql AS $$
  DELETE FROM rfp_data_room WHERE room = p_room_id;
  UPDATE room SET rfp_type = 0, rfp_standard_room = NULL, rfp_created = NULL, rfp_created_by = NULL WHERE id = p_room_id;
  SELECT true;
$$;
-- The same for surface treatments (Room.Create*RoomSurfaceTreatment, DeleteRoomSurfaceTreatment).
CREATE OR REPLACE FUNCTION set_room_surface_treatment(p_room_id integer, p_type integer, p_standard_room integer) RETURNS boolean LANGUAGE sql AS $$
  UPDATE room SET room_surface_treatment_type = p_type, room_surface_treatment_standard_room = p_standard_room,
    room_surface_treatment_created = now(), room_surface_treatment_created_by = current_user WHERE id = p_room_id;
  SELECT true;
$$;
CREATE OR REPLACE FUNCTION create_unique_room_surface_treatment(p_room_id text) RETURNS boolean LANGUAGE sql AS $$ SELECT set_room_surface_treatment(p_room_id::integer, 1, NULL) $$;
CREATE OR REPLACE FUNCTION create_inherited_room_surface_treatment(p_room_id text, p_std integer) RETURNS boolean LANGUAGE sql AS $$ SELECT set_room_surface_treatment(p_room_id::integer, 2, p_std) $$;
CREATE OR REPLACE FUNCTION create_dependent_room_surface_treatment(p_room_id text, p_std integer) RETURNS boolean LANGUAGE sql AS $$ SELECT set_room_surface_treatment(p_room_id::integer, 3, p_std) $$;
CREATE OR REPLACE FUNCTION create_copied_room_surface_treatment(p_room_id text, p_std integer) RETURNS boolean LANGUAGE sql AS $$
  INSERT INTO room_surface_treatment_data_room (room, flag_no, group_no, group_element_no, field_no, text_data, numeric_data, logical_data, html_data)
    SELECT p_room_id::integer, flag_no, group_no, group_element_no, field_no, text_data, numeric_data, logical_data, html_data FROM room_surface_treatment_data_std_room WHERE room = p_std;
  SELECT set_room_surface_treatment(p_room_id::integer, 1, NULL);
$$;
CREATE OR REPLACE FUNCTION delete_room_surface_treatment(p_room_id integer) RETURNS boolean LANGUAGE sql AS $$
  DELETE FROM room_surface_treatment_data_room WHERE room = p_room_id;
  UPDATE room SET room_surface_treatment_type = 0, room_surface_treatment_standard_room = NULL,
    room_surface_treatment_created = NULL, room_surface_treatment_created_by = NULL WHERE id = p_room_id;
  SELECT true;
$$;
-- Requirement values of zones (RfpZoneFieldData), keyed by the zone type's and the zone's names.
CREATE TABLE IF NOT EXISTS rfp_data_zone (zone_type text NOT NULL, zone text NOT NULL, flag_no text NOT NULL, group_no text NOT NULL,
  group_element_no text NOT NULL, field_no text NOT NULL, text_data text, numeric_data numeric, logical_data boolean, html_data text);
-- A room's or standard room's data sheet (RFPFieldDataManager, StdRFPFieldDataManager: both draw ids from room_id_seq):
-- per field the value of its zone (read-only), else a room's own (rfp_type 1, 3), else its standard room's (2, 3) or a
-- standard room's own; table_name names the table the value comes from, the std_* columns the standard room's value a
-- derived value is compared with.
CREATE OR REPLACE FUNCTION get_rfp2(p_room integer)
RETURNS TABLE (room integer, flag_no text, group_no text, group_element_no text, field_no text, text_data text, numeric_data numeric,
  logical_data boolean, html_data text, table_name text, zone_type text, zone text, has_std_data boolean, std_text_data text,
  std_numeric_data numeric, std_logical_data boolean, std_html_data text) LANGUAGE sql STABLE AS $$
  WITH r AS (SELECT id, rfp_type, rfp_standard_room FROM room WHERE id = p_room),
  own AS (SELECT d.* FROM rfp_data_room d JOIN r ON d.room = r.id AND r.rfp_type IN (1, 3)),
  std AS (SELECT d.* FROM rfp_data_std_room d WHERE d.room = CASE WHEN EXISTS (SELECT FROM r)
           THEN (SELECT rfp_standard_room FROM r WHERE rfp_type IN (2, 3)) ELSE p_room END),
  zon AS (SELECT d.* FROM rfp_data_zone d JOIN zone z ON z.name = d.zone JOIN zone_type zt ON zt.id = z.zone_type AND zt.name = d.zone_type
           JOIN (SELECT m.zone FROM zone_room_map m WHERE m.room = p_room
                 UNION SELECT m.zone FROM zone_std_room_map m WHERE m.room = p_room AND NOT EXISTS (SELECT FROM r)) m ON m.zone = z.id)
  SELECT room, flag_no, group_no, group_element_no, field_no, text_data, numeric_data, logical_data, html_data, table_name, zone_type, zone,
         has_std_data, std_text_data, std_numeric_data, std_logical_data, std_html_data
    FROM (SELECT DISTINCT ON (flag_no, group_no, group_element_no, field_no) * FROM (
      SELECT p_room AS room, flag_no, group_no, group_element_no, field_no, z.text_data, z.numeric_data, z.logical_data, z.html_data,
             'rfp_data_zone' AS table_name, z.zone_type, z.zone, s.room IS NOT NULL AS has_std_data, s.text_data AS std_text_data,
             s.numeric_data AS std_numeric_data, s.logical_data AS std_logical_data, s.html_data AS std_html_data, 0 AS rank
        FROM zon z LEFT JOIN std s USING (flag_no, group_no, group_element_no, field_no)
      UNION ALL
      SELECT p_room, flag_no, group_no, group_element_no, field_no, o.text_data, o.numeric_data, o.logical_data, o.html_data,
             'rfp_data_room', NULL, NULL, s.room IS NOT NULL, s.text_data, s.numeric_data, s.logical_data, s.html_data, 1
        FROM own o LEFT JOIN std s USING (flag_no, group_no, group_element_no, field_no)
      UNION ALL
      SELECT p_room, flag_no, group_no, group_element_no, field_no, s.text_data, s.numeric_data, s.logical_data, s.html_data,
             'rfp_data_std_room', NULL, NULL, true, s.text_data, s.numeric_data, s.logical_data, s.html_data, 2
        FROM std s) a
    ORDER BY flag_no, group_no, group_element_no, field_no, rank) b;
$$;
-- The article priorities a tender takes occurrences of, and how (TenderChooseOccurrencsDialog, Tender.Priorities):
-- a priority without a row is not taken.
CREATE TABLE IF NOT EXISTS tender_priority (tender_id integer NOT NULL, priority text NOT NULL, type text NOT NULL, PRIMARY KEY (tender_id, priority));
-- Saved searches of the search windows (Manager.SavedSearches, SearchViewWindowResult.Save) by the manager's type
-- ('Room', 'Article', ...): the condition text shown and the query parts as text; a null or empty user is everyone's.
CREATE TABLE IF NOT EXISTS report_saved (id serial PRIMARY KEY, name text, username text, type text, query_text text,
  left_from_part text, from_part text, where_part text);

-- Rooms, room levels, zones, standard rooms, articles and classification codes of the legacy windows (029)
-- The room data-sheet (RFP) view types: the default one and those users may choose (RoomManager's
-- default and last used view filter, Project.LoadRfpViewFilterData).
CREATE TABLE IF NOT EXISTS rfp_view_type (type text PRIMARY KEY, default_type boolean NOT NULL DEFAULT false, user_view boolean NOT NULL DEFAULT false);
-- The group elements of the room data sheet each RFP view type shows (RfpViewFilter, RfpViewAdminWindow).
CREATE TABLE IF NOT EXISTS rfp_view (flag_no text NOT NULL, group_no text NOT NULL, group_element_no text NOT NULL,
  type text NOT NULL REFERENCES rfp_view_type ON UPDATE CASCADE ON DELETE CASCADE);
-- Room levels as the legacy level tree keeps them (RoomLevel.Save/Load, the RoomLevel*Factory queries):
-- planned gross and net area, designed gross area and colour of a level.
ALTER TABLE room_function_structure ADD COLUMN IF NOT EXISTS gross_area numeric, ADD COLUMN IF NOT EXISTS net_area numeric,
  ADD COLUMN IF NOT EXISTS designed_gross_area numeric, ADD COLUMN IF NOT EXISTS color text;
-- Every (ancestor, descendant) pair of room levels (RoomLevel.Save's room count, RoomLevelAreaFactory).
CREATE OR REPLACE VIEW room_function_structure_tree_helper AS
  WITH RECURSIVE t (parent_id, child_id) AS (
    SELECT parent, id FROM room_function_structure WHERE parent IS NOT NULL
    UNION SELECT f.parent, t.child_id FROM t JOIN room_function_structure f ON f.id = t.parent_id WHERE f.parent IS NOT NULL)
  SELECT parent_id, child_id FROM t;
-- A level's full number: the numbers of its levels from the top down, joined by '.' (RoomLevel.FullNo, the level queries).
CREATE OR REPLACE FUNCTION full_room_level_no(p_id integer) RETURNS text LANGUAGE sql STABLE AS $$
  WITH RECURSIVE up (id, parent, no, depth) AS (
    SELECT id, parent, no, 0 FROM room_function_structure WHERE id = p_id
    UNION ALL SELECT f.id, f.parent, f.no, up.depth + 1 FROM up JOIN room_function_structure f ON f.id = up.parent)
  SELECT string_agg(no, '.' ORDER BY depth DESC) FROM up;
$$;
-- Diagrams (pictures) of room levels (RoomLevel's images, FunctionProgramDiagramPicture, the level queries' diagram_count).
CREATE TABLE IF NOT EXISTS diagram (id serial PRIMARY KEY, level_id integer NOT NULL REFERENCES room_function_structure ON DELETE CASCADE,
  name text, description text, image bytea);
-- A room level with its areas (RoomLevel.Load through the RoomLevel*Factory queries): its own planned and
-- designed areas, their sums over the level and the levels below it, the rooms directly on it not deleted and the sums
-- of the programmed and designed (actual) areas of the rooms on it and below it that are not deleted.
CREATE OR REPLACE VIEW level_sqm_sum AS
  SELECT f.id, f.project_id, f.parent, f.no, f.name, f.gross_net_factor,
         f.gross_area AS programmed_gross_area, f.net_area AS programmed_net_area, f.designed_gross_area,
         (SELECT count(*) FROM room r WHERE r.level = f.id AND NOT r.deleted) AS no_rooms,
         (SELECT sum(l.gross_area) FROM room_function_structure l WHERE l.id = f.id OR l.id IN (SELECT child_id FROM room_function_structure_tree_helper WHERE parent_id = f.id)) AS sum_gross_area,
         (SELECT sum(l.net_area) FROM room_function_structure l WHERE l.id = f.id OR l.id IN (SELECT child_id FROM room_function_structure_tree_helper WHERE parent_id = f.id)) AS sum_net_area,
         (SELECT sum(l.designed_gross_area) FROM room_function_structure l WHERE l.id = f.id OR l.id IN (SELECT child_id FROM room_function_structure_tree_helper WHERE parent_id = f.id)) AS sum_designed_gross_area,
         a.sum_programmed, a.sum_aqtual
    FROM room_function_structure f
    LEFT JOIN LATERAL (SELECT sum(r.programmed_sqm) AS sum_programmed, sum(r.actual_sqm) AS sum_aqtual FROM room r
                        WHERE NOT r.deleted AND (r.level = f.id OR r.level IN (SELECT child_id FROM room_function_structure_tree_helper WHERE parent_id = f.id))) a ON true;
-- Deletes a room level with the levels and rooms below it (RoomLevel.Save, RoomLevelTopItem).
CREATE OR REPLACE FUNCTION delete_room_level(p_id integer) RETURNS boolean LANGUAGE plpgsql AS $$
DECLARE levels integer[];
BEGIN
  levels := ARRAY(SELECT child_id FROM room_function_structure_tree_helper WHERE parent_id = p_id) || p_id;
  DELETE FROM room WHERE level = ANY (levels);
  DELETE FROM room_function_structure WHERE id = ANY (levels);
  RETURN true;
END $$;
-- Marks a room as deleted, with the user's note in the room's log (Room.Mark; Room.Unmark clears the mark).
CREATE OR REPLACE FUNCTION delete_room(p_room_id text, p_note text) RETURNS boolean LANGUAGE sql AS $$
  UPDATE room SET deleted = true WHERE id = p_room_id::integer;
  INSERT INTO log_room (action, field, old_value, new_value, note, room) VALUES ('UPDATE', 'deleted', 'false', 'true', p_note, p_room_id::integer);
  SELECT true;
$$;
-- Standard rooms and room templates (StandardRoom, StandardRoomSelectorDialog): template_type null for a
-- standard room, 'R' requirements (RFP), 'S' surface treatment, 'E' equipment template of an equipment list type.
ALTER TABLE standard_room ADD COLUMN IF NOT EXISTS programmed_sqm numeric, ADD COLUMN IF NOT EXISTS template_type text,
  ADD COLUMN IF NOT EXISTS room_note text, ADD COLUMN IF NOT EXISTS equipment_list_type_id integer REFERENCES equipment_list_type ON DELETE CASCADE,
  ADD COLUMN IF NOT EXISTS created timestamp DEFAULT now(), ADD COLUMN IF NOT EXISTS created_by text DEFAULT current_user;
-- Zones as the legacy zone tree loads them (Zone.Load): when and by whom made, and a classification reference.
ALTER TABLE zone ADD COLUMN IF NOT EXISTS created timestamp DEFAULT now(), ADD COLUMN IF NOT EXISTS created_by text DEFAULT current_user,
  ADD COLUMN IF NOT EXISTS classification_reference text;
-- The change logs of a standard room's data, requirements, equipment and surface treatments
-- (StandardRoom.GetLastChanged reads the newest entry of each).
ALTER TABLE log_standard_room ADD COLUMN IF NOT EXISTS room integer;
CREATE TABLE IF NOT EXISTS log_rfp_data_std_room (id serial PRIMARY KEY, time timestamp NOT NULL DEFAULT now(), username text DEFAULT current_user, room integer);
CREATE TABLE IF NOT EXISTS log_article_std_room_quantity (id serial PRIMARY KEY, time timestamp NOT NULL DEFAULT now(), username text DEFAULT current_user, room_id integer);
CREATE TABLE IF NOT EXISTS log_room_surface_treatment_data_std_room (id serial PRIMARY KEY, time timestamp NOT NULL DEFAULT now(), username text DEFAULT current_user, room integer);
-- Classification codes (NKKN) of articles (NKKNListWindow, Article.Load): a code may refer to another code.
CREATE TABLE IF NOT EXISTS nkkn_group (code text PRIMARY KEY, name text, description text, reference text);
-- Article levels as the legacy article tree keeps them (ArticleLevel, ArticleManager): level_id is the
-- level's id under the legacy name (kept equal to id), view_type the level's article view filter.
ALTER TABLE article_func_structure ADD COLUMN IF NOT EXISTS level_id integer UNIQUE, ADD COLUMN IF NOT EXISTS view_type text;
CREATE OR REPLACE FUNCTION article_func_structure_level_id() RETURNS trigger LANGUAGE plpgsql AS $$
BEGIN
  IF NEW.level_id IS NULL THEN NEW.level_id := NEW.id; ELSE NEW.id := NEW.level_id; END IF;
  RETURN NEW;
END $$;
CREATE OR REPLACE TRIGGER article_func_structure_level_id BEFORE INSERT OR UPDATE ON article_func_structure
  FOR EACH ROW EXECUTE FUNCTION article_func_structure_level_id();
-- Articles as the legacy Article loads and saves them; the database numbers a new article
-- (article_func_no: its level's number, '.', its running number in the level).
ALTER TABLE article ADD COLUMN IF NOT EXISTS article_func_no text, ADD COLUMN IF NOT EXISTS child_number text,
  ADD COLUMN IF NOT EXISTS parent_id integer, ADD COLUMN IF NOT EXISTS tender_id integer, ADD COLUMN IF NOT EXISTS nkkn_group text,
  ADD COLUMN IF NOT EXISTS price numeric, ADD COLUMN IF NOT EXISTS price_date date, ADD COLUMN IF NOT EXISTS price_comment text,
  ADD COLUMN IF NOT EXISTS price_reference text, ADD COLUMN IF NOT EXISTS bip boolean, ADD COLUMN IF NOT EXISTS spesification_note text,
  ADD COLUMN IF NOT EXISTS to_be_drawn boolean, ADD COLUMN IF NOT EXISTS ns3420_code text, ADD COLUMN IF NOT EXISTS ns3420_text text,
  ADD COLUMN IF NOT EXISTS ns3420_revision text, ADD COLUMN IF NOT EXISTS ns3420_sub_text text, ADD COLUMN IF NOT EXISTS ns3420_runno integer,
  ADD COLUMN IF NOT EXISTS created timestamp DEFAULT now(), ADD COLUMN IF NOT EXISTS created_by text DEFAULT current_user;
CREATE OR REPLACE FUNCTION article_func_no() RETURNS trigger LANGUAGE plpgsql AS $$
BEGIN
  IF NEW.article_func_no IS NULL THEN
    NEW.article_func_no := (SELECT no FROM article_func_structure WHERE id = NEW.level_id) || '.' || (SELECT count(*) + 1 FROM article WHERE level_id = NEW.level_id);
  END IF;
  RETURN NEW;
END $$;
CREATE OR REPLACE TRIGGER article_func_no BEFORE INSERT ON article FOR EACH ROW EXECUTE FUNCTION article_func_no();
-- The name of an article's tender group (the article queries' tender_level_name).
CREATE OR REPLACE FUNCTION tendergroup_name(p_level_id integer) RETURNS text LANGUAGE sql STABLE AS $$
  SELECT name FROM article_tender_structure WHERE level_id = p_level_id;
$$;
-- The systems, and the components of those systems, of a system classification in a project (TdbManager
-- GetSystemsByClassification/GetComponentsByClassification, the TDB view's list of a classification chosen in its
-- tree): with recursive true also those of the classifications below it; a non-empty filter keeps the systems
-- whose number is like it (the tree's system filter). The rows have the columns of TdbManager's system and
-- component queries. (plpgsql: the TDB columns and file maps are made in later sections.)
CREATE FUNCTION tdb_systems(p_classification integer, p_project text, p_filter text, p_recursive boolean)
RETURNS TABLE (id integer, name text, no text, description text, guid text, system_number text, classification_id integer,
  classification_number text, location text, location_description text, status text, responsibility text, contract_no text,
  contract_text text, room_id integer, room_func_no text, room_name text, room_description text, arcitect_no text, user_room_no text,
  ns3420_code text, ns3420_text text, ns3420_revision text, ns3420_sub_text text, ns3420_runno integer, manufacturer integer,
  manufacturer_name text, manufacturer_org_no text, supplier integer, supplier_name text, supplier_org_no text, editable boolean,
  document_count bigint, project_id text, created timestamp, created_by text) LANGUAGE plpgsql STABLE AS $$
#variable_conflict use_column
BEGIN
  RETURN QUERY WITH RECURSIVE cls(id) AS (SELECT p_classification
      UNION SELECT c.id FROM tdb_system_classification c JOIN cls ON c.parent = cls.id WHERE p_recursive)
    SELECT t.id, t.name, t.no, t.description, t.guid, t.system_number, t.classification_id, cl.system_number, t.location,
      t.location_description, t.status, t.responsibility, t.contract_no, contr.no || ' - ' || contr.name, t.room_id, r.room_func_no,
      r.name, r.description, r.arcitect_no, r.user_room_no, t.ns3420_code, t.ns3420_text, t.ns3420_revision, t.ns3420_sub_text,
      t.ns3420_runno, t.manufacturer, m.name, m.organization_no, t.supplier, sup.name, sup.organization_no,
      can_user_edit_in_tdb_contract(t.contract_no, t.project_id), (SELECT count(*) FROM tdb_system_file_map f WHERE f.system_id = t.id),
      t.project_id, t.created, t.created_by
    FROM tdb_system t JOIN tdb_system_classification cl ON cl.id = t.classification_id
      LEFT JOIN room r ON r.id = t.room_id LEFT JOIN tdb_contract contr ON contr.no = t.contract_no AND contr.project_id = t.project_id
      LEFT JOIN supplier sup ON sup.supplier_id = t.supplier LEFT JOIN supplier m ON m.supplier_id = t.manufacturer
    WHERE t.project_id = p_project AND t.classification_id IN (SELECT id FROM cls)
      AND (coalesce(p_filter, '') = '' OR t.system_number ILIKE p_filter);
END $$;
CREATE FUNCTION tdb_components(p_classification integer, p_project text, p_filter text, p_recursive boolean)
RETURNS TABLE (id integer, name text, no text, description text, system integer, classification text, classification_name text,
  component_number text, location text, location_description text, quantity numeric, quantity_unit text, is_unique boolean,
  status text, responsibility text, contract_no text, contract_text text, room_id integer, room_func_no text, room_name text,
  room_description text, arcitect_no text, user_room_no text, ns3420_code text, ns3420_text text, ns3420_revision text,
  ns3420_sub_text text, ns3420_runno integer, manufacturer integer, manufacturer_name text, manufacturer_org_no text, supplier integer,
  supplier_name text, supplier_org_no text, product_name text, alternative_no text, standard_component_id integer, std_name text,
  std_manufacturer_name text, std_manufacturer_org_no text, std_supplier_name text, std_supplier_org_no text, std_product_name text,
  std_alternative_no text, editable boolean, document_count bigint, project_id text) LANGUAGE plpgsql STABLE AS $$
#variable_conflict use_column
BEGIN
  RETURN QUERY SELECT c.id, c.name, c.no, c.description, c.system, c.classification, cl.name, c.component_number, sys.location,
      c.location_description, c.quantity, c.quantity_unit, c.is_unique, c.status, c.responsibility, c.contract_no,
      contr.no || ' - ' || contr.name, c.room_id, r.room_func_no, r.name, r.description, r.arcitect_no, r.user_room_no, c.ns3420_code,
      c.ns3420_text, c.ns3420_revision, c.ns3420_sub_text, c.ns3420_runno, c.manufacturer, m.name, m.organization_no, c.supplier,
      sup.name, sup.organization_no, c.product_name, c.alternative_no, c.standard_component_id, std.name, std_man.name,
      std_man.organization_no, std_sup.name, std_sup.organization_no, std.product_name, std.alternative_no,
      can_user_edit_in_tdb_contract(c.contract_no, c.project_id),
      (SELECT count(*) FROM tdb_component_file_map f WHERE f.component_id = c.id)
        + (SELECT count(*) FROM tdb_standard_component_file_map f WHERE f.component_id = c.standard_component_id),
      c.project_id
    FROM tdb_systems(p_classification, p_project, p_filter, p_recursive) sys JOIN tdb_component c ON c.system = sys.id
      JOIN tdb_component_classification cl ON cl.classification = c.classification
      LEFT JOIN room r ON r.id = c.room_id LEFT JOIN tdb_contract contr ON contr.no = c.contract_no AND contr.project_id = c.project_id
      LEFT JOIN supplier sup ON sup.supplier_id = c.supplier LEFT JOIN supplier m ON m.supplier_id = c.manufacturer
      LEFT JOIN tdb_standard_component std ON std.id = c.standard_component_id
      LEFT JOIN supplier std_sup ON std_sup.supplier_id = std.supplier LEFT JOIN supplier std_man ON std_man.supplier_id = std.manufacturer;
END $$;
-- The TDB's DynGui values (specifications) of systems, components and standard components (the Tdb*FieldData
-- records: one row a field), the change logs of the TDB's items (the Midafen log view, a component's last change),
-- the documents of tenders, tender groups, offers, agreements and orders (their *File records and GetFiles), and an
-- article's permission level (1 full ... 5 none; a new offered article's planned article is chosen among those of 2 or lower).
CREATE TABLE tdb_data_system (system_id integer NOT NULL, flag_no text NOT NULL, group_no text NOT NULL, group_element_no text NOT NULL,
  field_no text NOT NULL, text_data text, numeric_data numeric, logical_data boolean, html_data text,
  PRIMARY KEY (system_id, flag_no, group_no, group_element_no, field_no));
CREATE TABLE tdb_data_component (component_id integer NOT NULL, flag_no text NOT NULL, group_no text NOT NULL, group_element_no text NOT NULL,
  field_no text NOT NULL, text_data text, numeric_data numeric, logical_data boolean, html_data text,
  PRIMARY KEY (component_id, flag_no, group_no, group_element_no, field_no));
CREATE TABLE tdb_data_standard_component (standard_component_id integer NOT NULL, flag_no text NOT NULL, group_no text NOT NULL,
  group_element_no text NOT NULL, field_no text NOT NULL, text_data text, numeric_data numeric, logical_data boolean, html_data text,
  PRIMARY KEY (standard_component_id, flag_no, group_no, group_element_no, field_no));
-- A component's values (TdbComponentFieldDataManager): its own (tablename tdb_data_component) and, for a component
-- made from a standard component, the standard's values it does not set itself (tablename tdb_data_standard_component);
-- has_std_data and std_* give the standard's value of a field the component sets too.
CREATE FUNCTION tdb_component_data(p_component integer) RETURNS TABLE (flag_no text, group_no text, group_element_no text,
  field_no text, type text, read_only boolean, text_data text, numeric_data numeric, logical_data boolean, html_data text, tablename text,
  has_std_data boolean, std_text_data text, std_numeric_data numeric, std_logical_data boolean) LANGUAGE plpgsql STABLE AS $$
#variable_conflict use_column
BEGIN
  RETURN QUERY SELECT k.flag_no, k.group_no, k.group_element_no, k.field_no, f.type, f.read_only,
      CASE WHEN o.component_id IS NULL THEN s.text_data ELSE o.text_data END,
      CASE WHEN o.component_id IS NULL THEN s.numeric_data ELSE o.numeric_data END,
      CASE WHEN o.component_id IS NULL THEN s.logical_data ELSE o.logical_data END,
      CASE WHEN o.component_id IS NULL THEN s.html_data ELSE o.html_data END,
      CASE WHEN o.component_id IS NULL THEN 'tdb_data_standard_component' ELSE 'tdb_data_component' END,
      o.component_id IS NOT NULL AND s.standard_component_id IS NOT NULL,
      CASE WHEN o.component_id IS NULL THEN NULL ELSE s.text_data END,
      CASE WHEN o.component_id IS NULL THEN NULL ELSE s.numeric_data END,
      CASE WHEN o.component_id IS NULL THEN NULL ELSE s.logical_data END
    FROM (SELECT * FROM tdb_data_component WHERE component_id = p_component) o
      FULL JOIN (SELECT d.* FROM tdb_data_standard_component d JOIN tdb_component c ON c.standard_component_id = d.standard_component_id
                  WHERE c.id = p_component) s USING (flag_no, group_no, group_element_no, field_no)
      CROSS JOIN LATERAL (SELECT coalesce(o.flag_no, s.flag_no) AS flag_no, coalesce(o.group_no, s.group_no) AS group_no,
        coalesce(o.group_element_no, s.group_element_no) AS group_element_no, coalesce(o.field_no, s.field_no) AS field_no) k
      JOIN tdb_field f ON f.flag_no = k.flag_no AND f.group_no = k.group_no AND f.group_element_no = k.group_element_no AND f.field_no = k.field_no;
END $$;
-- Copying values: a copied component takes the original's own values (TdbComponent.Copy); copying a
-- specification replaces the target's values by the source's, a component's as it shows them (CopySpesificationFrom);
-- one field of a component's specification to another component (TdbListWindow's copy of chosen fields).
CREATE FUNCTION tdb_copy_component(p_from integer, p_to integer) RETURNS void LANGUAGE sql AS $$
  INSERT INTO tdb_data_component (component_id, flag_no, group_no, group_element_no, field_no, text_data, numeric_data, logical_data, html_data)
  SELECT p_to, flag_no, group_no, group_element_no, field_no, text_data, numeric_data, logical_data, html_data FROM tdb_data_component WHERE component_id = p_from;
$$;
CREATE FUNCTION tdb_copy_component_spesification(p_from integer, p_to integer) RETURNS void LANGUAGE sql AS $$
  DELETE FROM tdb_data_component WHERE component_id = p_to;
  INSERT INTO tdb_data_component (component_id, flag_no, group_no, group_element_no, field_no, text_data, numeric_data, logical_data, html_data)
  SELECT p_to, flag_no, group_no, group_element_no, field_no, text_data, numeric_data, logical_data, html_data FROM tdb_component_data(p_from);
$$;
CREATE FUNCTION tdb_copy_component_spesification_field(p_from integer, p_to integer, p_flag text, p_group text, p_element text, p_field text)
RETURNS void LANGUAGE sql AS $$
  DELETE FROM tdb_data_component WHERE component_id = p_to AND flag_no = p_flag AND group_no = p_group AND group_element_no = p_element AND field_no = p_field;
  INSERT INTO tdb_data_component (component_id, flag_no, group_no, group_element_no, field_no, text_data, numeric_data, logical_data, html_data)
  SELECT p_to, flag_no, group_no, group_element_no, field_no, text_data, numeric_data, logical_data, html_data FROM tdb_component_data(p_from)
  WHERE flag_no = p_flag AND group_no = p_group AND group_element_no = p_element AND field_no = p_field;
$$;
CREATE FUNCTION tdb_copy_system_spesification(p_from integer, p_to integer) RETURNS void LANGUAGE sql AS $$
  DELETE FROM tdb_data_system WHERE system_id = p_to;
  INSERT INTO tdb_data_system (system_id, flag_no, group_no, group_element_no, field_no, text_data, numeric_data, logical_data, html_data)
  SELECT p_to, flag_no, group_no, group_element_no, field_no, text_data, numeric_data, logical_data, html_data FROM tdb_data_system WHERE system_id = p_from;
$$;
CREATE FUNCTION tdb_copy_standard_component_spesification(p_from integer, p_to integer) RETURNS void LANGUAGE sql AS $$
  DELETE FROM tdb_data_standard_component WHERE standard_component_id = p_to;
  INSERT INTO tdb_data_standard_component (standard_component_id, flag_no, group_no, group_element_no, field_no, text_data, numeric_data, logical_data, html_data)
  SELECT p_to, flag_no, group_no, group_element_no, field_no, text_data, numeric_data, logical_data, html_data
  FROM tdb_data_standard_component WHERE standard_component_id = p_from;
$$;
-- (A log row of a component's or standard component's value names the value's field.)
CREATE TABLE tdb_system_log (id serial PRIMARY KEY, time timestamp NOT NULL DEFAULT now(), username text DEFAULT current_user, action text, field text,
  old_value text, new_value text, note text, change_list integer, system_id integer);
CREATE TABLE tdb_component_log (id serial PRIMARY KEY, time timestamp NOT NULL DEFAULT now(), username text DEFAULT current_user, action text, field text,
  old_value text, new_value text, note text, change_list integer, component_id integer,
  flag_no text, group_no text, group_element_no text, field_no text);
CREATE TABLE tdb_standard_component_log (id serial PRIMARY KEY, time timestamp NOT NULL DEFAULT now(), username text DEFAULT current_user, action text, field text,
  old_value text, new_value text, note text, change_list integer, standard_component_id integer,
  flag_no text, group_no text, group_element_no text, field_no text);
CREATE TABLE tdb_maintenance_log (id serial PRIMARY KEY, time timestamp NOT NULL DEFAULT now(), username text DEFAULT current_user, action text, field text,
  old_value text, new_value text, note text, change_list integer, maintenance_id integer);
CREATE TABLE tender_file (PRIMARY KEY (fileid)) INHERITS (file);
CREATE TABLE tender_file_map (fileid integer NOT NULL REFERENCES tender_file ON DELETE CASCADE, tender_id integer NOT NULL, PRIMARY KEY (fileid, tender_id));
CREATE TABLE tendergroup_file (PRIMARY KEY (fileid)) INHERITS (file);
CREATE TABLE tendergroup_file_map (fileid integer NOT NULL REFERENCES tendergroup_file ON DELETE CASCADE, tendergroup_id integer NOT NULL, PRIMARY KEY (fileid, tendergroup_id));
CREATE TABLE offer_file (PRIMARY KEY (fileid)) INHERITS (file);
CREATE TABLE offer_file_map (fileid integer NOT NULL REFERENCES offer_file ON DELETE CASCADE, tender_id integer NOT NULL, supplier_id integer NOT NULL,
  PRIMARY KEY (fileid, tender_id, supplier_id));
CREATE TABLE agreement_file (PRIMARY KEY (fileid)) INHERITS (file);
CREATE TABLE agreement_file_map (fileid integer NOT NULL REFERENCES agreement_file ON DELETE CASCADE, agreement_id integer NOT NULL, PRIMARY KEY (fileid, agreement_id));
CREATE TABLE order_file (PRIMARY KEY (fileid)) INHERITS (file);
CREATE TABLE order_file_map (fileid integer NOT NULL REFERENCES order_file ON DELETE CASCADE, order_id integer NOT NULL, PRIMARY KEY (fileid, order_id));
ALTER TABLE article ADD COLUMN IF NOT EXISTS article_permission integer NOT NULL DEFAULT 1;
-- The legacy file records show who uploaded a file by the user's first and last name (FileRecord.Load); a TDB
-- document belongs to a contract (TdbFileRecord, the GetTdbFiles*Manager queries).
ALTER TABLE users ADD COLUMN IF NOT EXISTS first_name text, ADD COLUMN IF NOT EXISTS last_name text;
ALTER TABLE tdb_file ADD COLUMN IF NOT EXISTS contract_no text;
-- Article view filters (ArticleViewFilterManager, ArticleViewAdminWindow): the view types and, per type,
-- the group elements of the article form it shows; a level takes its view type (article_func_structure.view_type)
-- from the nearest level above it that has one.
CREATE TABLE IF NOT EXISTS article_view_type (type text PRIMARY KEY);
CREATE TABLE IF NOT EXISTS article_view (flag_no text NOT NULL, group_no text NOT NULL, group_element_no text NOT NULL,
  type text NOT NULL REFERENCES article_view_type ON UPDATE CASCADE ON DELETE CASCADE);
-- The change logs of the rooms' requirement and surface-treatment values (sql22a): the database logs each change of a value
-- (the log window, LogRecordManagerRoomRFP; Room.TabWindowUpdatedByOtherUser), its value as text (a number, true/false, the
-- html of a formatted text, else the text); get_rfp_room_log and get_room_surface_treatment_room_log give a room's entries
-- (Room.GetLastChangedRFP/GetLastChangedRoomSurfaceTreatment with the id as text, the room search with the id).
CREATE TABLE IF NOT EXISTS log_rfp_data_room (id serial PRIMARY KEY, time timestamp NOT NULL DEFAULT clock_timestamp(), username text DEFAULT current_user,
  action text, old_value text, new_value text, note text, change_list integer, room integer, flag_no text, group_no text, group_element_no text, field_no text);
CREATE TABLE IF NOT EXISTS log_room_surface_treatment_data_room (LIKE log_rfp_data_room INCLUDING DEFAULTS);
CREATE OR REPLACE FUNCTION log_room_data_value() RETURNS trigger LANGUAGE plpgsql AS $$
DECLARE o text; n text; k rfp_data_room;
BEGIN
  IF TG_OP <> 'INSERT' THEN o := coalesce(OLD.numeric_data::text, OLD.logical_data::text, OLD.html_data, OLD.text_data); k := OLD; END IF;
  IF TG_OP <> 'DELETE' THEN n := coalesce(NEW.numeric_data::text, NEW.logical_data::text, NEW.html_data, NEW.text_data); k := NEW; END IF;
  IF TG_OP = 'UPDATE' AND o IS NOT DISTINCT FROM n THEN RETURN NULL; END IF;
  EXECUTE format('INSERT INTO %I (action, old_value, new_value, room, flag_no, group_no, group_element_no, field_no) VALUES ($1, $2, $3, $4, $5, $6, $7, $8)', TG_ARGV[0])
    USING TG_OP, o, n, k.room, k.flag_no, k.group_no, k.group_element_no, k.field_no;
  RETURN NULL;
END $$;
CREATE OR REPLACE TRIGGER log_rfp_data_room AFTER INSERT OR UPDATE OR DELETE ON rfp_data_room
  FOR EACH ROW EXECUTE FUNCTION log_room_data_value('log_rfp_data_room');
CREATE OR REPLACE TRIGGER log_room_surface_treatment_data_room AFTER INSERT OR UPDATE OR DELETE ON room_surface_treatment_data_room
  FOR EACH ROW EXECUTE FUNCTION log_room_data_value('log_room_surface_treatment_data_room');
CREATE OR REPLACE FUNCTION get_rfp_room_log(p_room integer) RETURNS SETOF log_rfp_data_room LANGUAGE sql STABLE AS $$
  SELECT * FROM log_rfp_data_room WHERE room = p_room $$;
CREATE OR REPLACE FUNCTION get_rfp_room_log(p_room text) RETURNS SETOF log_rfp_data_room LANGUAGE sql STABLE AS $$
  SELECT * FROM get_rfp_room_log(p_room::integer) $$;
CREATE OR REPLACE FUNCTION get_room_surface_treatment_room_log(p_room integer) RETURNS SETOF log_room_surface_treatment_data_room LANGUAGE sql STABLE AS $$
  SELECT * FROM log_room_surface_treatment_data_room WHERE room = p_room $$;
CREATE OR REPLACE FUNCTION get_room_surface_treatment_room_log(p_room text) RETURNS SETOF log_room_surface_treatment_data_room LANGUAGE sql STABLE AS $$
  SELECT * FROM get_room_surface_treatment_room_log(p_room::integer) $$;
-- A room's data sheet as of the end of a day (RFPFieldHistoryDataManager; no day: as now): get_rfp2 with the room's own values
-- changed since then taken back to the value the first later change found (a field first given later has none).
CREATE OR REPLACE FUNCTION get_rfp2(p_room integer, p_date date)
RETURNS TABLE (room integer, flag_no text, group_no text, group_element_no text, field_no text, text_data text, numeric_data numeric,
  logical_data boolean, html_data text, table_name text, zone_type text, zone text, has_std_data boolean, std_text_data text,
  std_numeric_data numeric, std_logical_data boolean, std_html_data text) LANGUAGE sql STABLE AS $$
  WITH later AS (SELECT DISTINCT ON (flag_no, group_no, group_element_no, field_no) l.* FROM log_rfp_data_room l
                  WHERE l.room = p_room AND l.time >= p_date + 1 ORDER BY flag_no, group_no, group_element_no, field_no, l.time, l.id)
  SELECT g.* FROM get_rfp2(p_room) g
   WHERE NOT EXISTS (SELECT FROM later l WHERE (l.flag_no, l.group_no, l.group_element_no, l.field_no) = (g.flag_no, g.group_no, g.group_element_no, g.field_no)
                       AND (g.table_name = 'rfp_data_room' OR l.action <> 'INSERT'))
  UNION ALL
  SELECT p_room, l.flag_no, l.group_no, l.group_element_no, l.field_no, CASE WHEN f.type NOT IN ('N', 'd', 'l', 'X') THEN l.old_value END,
         CASE WHEN f.type IN ('N', 'd') THEN l.old_value::numeric END, CASE WHEN f.type = 'l' THEN l.old_value::boolean END,
         CASE WHEN f.type = 'X' THEN l.old_value END, 'rfp_data_room', NULL, NULL, false, NULL, NULL, NULL, NULL
    FROM later l JOIN rfp_field f USING (flag_no, group_no, group_element_no, field_no) WHERE l.action <> 'INSERT' $$;
-- Named programmed areas of rooms (sql22a; RoomPreferencesManager.RoomSqmAttributeNames, Room.LoadSqms/GetSqm/SetSqm, ImportRoom.SetSqm,
-- the room search's PROG_SQM_* columns): the names, and per room one area a name (0 until set, never negative), which the
-- database gives every room for every name, since the client only updates them.
CREATE TABLE IF NOT EXISTS sqm_name (id serial PRIMARY KEY, name text NOT NULL UNIQUE);
CREATE TABLE IF NOT EXISTS room_sqm (room integer NOT NULL REFERENCES room ON DELETE CASCADE,
  name text NOT NULL REFERENCES sqm_name (name) ON UPDATE CASCADE ON DELETE CASCADE,
  sqm numeric NOT NULL DEFAULT 0 CONSTRAINT room_sqm_sqm_check CHECK (sqm >= 0), PRIMARY KEY (room, name));
CREATE OR REPLACE FUNCTION room_sqm_rows() RETURNS trigger LANGUAGE plpgsql AS $$
BEGIN
  IF TG_TABLE_NAME = 'room' THEN
    INSERT INTO room_sqm (room, name) SELECT NEW.id, name FROM sqm_name;
  ELSE
    INSERT INTO room_sqm (room, name) SELECT id, NEW.name FROM room;
  END IF;
  RETURN NULL;
END $$;
CREATE OR REPLACE TRIGGER room_sqm_rows AFTER INSERT ON room FOR EACH ROW EXECUTE FUNCTION room_sqm_rows();
CREATE OR REPLACE TRIGGER room_sqm_rows AFTER INSERT ON sqm_name FOR EACH ROW EXECUTE FUNCTION room_sqm_rows();
-- The descriptions of rooms and standard rooms by the names of room_description_field / standard_room_description_field
-- (sql22a; AbstractRoom.GetRoomDescription/SetRoomDescription, the room import's description columns, the room searches).
CREATE TABLE IF NOT EXISTS room_description (room integer NOT NULL REFERENCES room ON DELETE CASCADE, name text NOT NULL, value text,
  PRIMARY KEY (room, name));
CREATE TABLE IF NOT EXISTS standard_room_description (room integer NOT NULL REFERENCES standard_room ON DELETE CASCADE, name text NOT NULL, value text,
  PRIMARY KEY (room, name));
-- Every ancestor of each article (article.parent_id, a child article's parent): one row per pair, the
-- inherited pictures and files of a child article (Article.Images, GetFiles, OfferedArticle's files) and Article.IsDescendant.
CREATE VIEW article_children AS
  WITH RECURSIVE up(parent_id, child_id) AS (SELECT parent_id, article_id FROM article WHERE parent_id IS NOT NULL
    UNION SELECT a.parent_id, up.child_id FROM up JOIN article a ON a.article_id = up.parent_id WHERE a.parent_id IS NOT NULL)
  SELECT parent_id, child_id FROM up;
-- The IFC instances a TDB component was imported from (TdbComponent.SaveAndUpdateGuids, GetComponentsFromGuids, TdbManager's GUID cache).
CREATE TABLE IF NOT EXISTS tdb_component_import_instances (component integer NOT NULL, instance_guid text NOT NULL);
-- The documents of a project's TDB systems and components (the TDB document tree, TdbSelectedFolderTreeWindow's grouping
-- factories and GetTdbFilesForMetaDataManager). A component's documents are its own and those of its standard component.
-- The limits, 0 or '' for none: a document folder (tdb_folder_file_map), the item's contract ('ISNULL': none), the parent
-- of the item's system's classification (the grouping by system classification), a component classification.
-- tdb_system_file_count/tdb_component_file_count(project, folder) give per item with documents their number.
-- (plpgsql: the TDB tables and file maps stand further down the file.)
CREATE FUNCTION tdb_get_file_records_from_meta(p_project text, p_types text, p_comp_classification text, p_folder integer,
  p_contract text, p_sys_classification integer) RETURNS TABLE (fileid integer) LANGUAGE plpgsql STABLE AS $$
BEGIN
  RETURN QUERY SELECT DISTINCT f.fileid FROM (
      SELECT m.fileid, s.contract_no, s.classification_id, NULL::text AS classification, 'systemFiles' AS type
        FROM tdb_system_file_map m JOIN tdb_system s ON s.id = m.system_id WHERE s.project_id = p_project
      UNION ALL SELECT m.fileid, c.contract_no, s.classification_id, c.classification, 'componentFiles'
        FROM tdb_component c JOIN tdb_system s ON s.id = c.system
          JOIN tdb_component_file_map m ON m.component_id = c.id
        WHERE c.project_id = p_project
      UNION ALL SELECT m.fileid, c.contract_no, s.classification_id, c.classification, 'componentFiles'
        FROM tdb_component c JOIN tdb_system s ON s.id = c.system
          JOIN tdb_standard_component_file_map m ON m.component_id = c.standard_component_id
        WHERE c.project_id = p_project) f
    WHERE (p_types = 'allFiles' OR f.type = p_types)
      AND (coalesce(p_comp_classification, '') = '' OR f.classification = p_comp_classification)
      AND (coalesce(p_folder, 0) = 0 OR f.fileid IN (SELECT ff.fileid FROM tdb_folder_file_map ff WHERE ff.folder_id = p_folder))
      AND (coalesce(p_contract, '') = '' OR p_contract = 'ISNULL' AND f.contract_no IS NULL OR f.contract_no = p_contract)
      AND (coalesce(p_sys_classification, 0) = 0
        OR f.classification_id IN (SELECT sc.id FROM tdb_system_classification sc WHERE sc.parent = p_sys_classification));
END $$;
CREATE FUNCTION tdb_system_file_count(p_project text, p_folder integer) RETURNS TABLE (item_id integer, file_count bigint) LANGUAGE plpgsql STABLE AS $$
BEGIN
  RETURN QUERY SELECT m.system_id, count(*) FROM tdb_system_file_map m JOIN tdb_system s ON s.id = m.system_id
    WHERE s.project_id = p_project
      AND (coalesce(p_folder, 0) = 0 OR m.fileid IN (SELECT ff.fileid FROM tdb_folder_file_map ff WHERE ff.folder_id = p_folder))
    GROUP BY m.system_id;
END $$;
CREATE FUNCTION tdb_component_file_count(p_project text, p_folder integer) RETURNS TABLE (item_id integer, file_count bigint) LANGUAGE plpgsql STABLE AS $$
BEGIN
  RETURN QUERY SELECT c.id, count(*) FROM tdb_component c
      JOIN (SELECT component_id AS id, fileid FROM tdb_component_file_map UNION ALL
        SELECT s.id, m.fileid FROM tdb_component s JOIN tdb_standard_component_file_map m ON m.component_id = s.standard_component_id) f ON f.id = c.id
    WHERE c.project_id = p_project
      AND (coalesce(p_folder, 0) = 0 OR f.fileid IN (SELECT ff.fileid FROM tdb_folder_file_map ff WHERE ff.folder_id = p_folder))
    GROUP BY c.id;
END $$;
-- The articles of a room or a room template (their ids share room_id_seq), one row an occurrence (RuleRunWindow.EditEquipmentInRoom,
-- RoomImportAttribute, StandardRoom.GetArticleOccurrences): kind 'room' adds a row for each sub-article of an occurrence's article
-- (table_name 'article_sub_article', read-only), 'room-no-subarticle' leaves them out; a list type given keeps that equipment list's.
-- gross is the planned quantity, net that less the existing equipment, the prices those at the article's price. The occurrence
-- columns the legacy saves write (RoomArticleOccurrence, StandardRoomArticleOccurrence.Save) that it reads:
ALTER TABLE occurrence ADD COLUMN IF NOT EXISTS comment text, ADD COLUMN IF NOT EXISTS category_id integer;
ALTER TABLE standard_room_occurrence ADD COLUMN IF NOT EXISTS owner text, ADD COLUMN IF NOT EXISTS priority text,
  ADD COLUMN IF NOT EXISTS comment text, ADD COLUMN IF NOT EXISTS equipment_list_type_id integer, ADD COLUMN IF NOT EXISTS category_id integer;
CREATE FUNCTION article_occurence(p_kind text, p_room_id integer, p_list_type integer DEFAULT NULL) RETURNS TABLE (quantity_id integer,
  article_id integer, room_id integer, room_func_no text, name text, article_func_no text, quantity numeric, existing_quantity numeric,
  real_existing_quantity bigint, gross numeric, net numeric, gross_price numeric, net_price numeric, priority text, owner text,
  comment text, status text, table_name text, equipment_list_type_id integer, project_id text, no_subarticle bigint, to_tender boolean,
  responsibility text, sub_article_parent_id integer, article_sub_category_id integer) LANGUAGE plpgsql STABLE AS $$
BEGIN
  RETURN QUERY WITH occ AS (
    SELECT o.occurrence_id AS quantity_id, o.article_id, o.room_id, r.room_func_no, r.name, o.quantity, o.existing_quantity, o.priority,
      o.owner, o.comment, 'article_room_quantity'::text AS table_name, o.equipment_list_type_id, l.project_id, o.category_id
    FROM occurrence o JOIN room r ON r.id = o.room_id LEFT JOIN room_function_structure l ON l.id = r.level WHERE o.room_id = p_room_id
    UNION ALL
    SELECT so.id, so.article_id, so.standard_room_id, sr.room_func_no, sr.name, so.quantity, so.existing_quantity, so.priority,
      so.owner, so.comment, 'article_std_room_quantity', so.equipment_list_type_id, NULL, so.category_id
    FROM standard_room_occurrence so JOIN standard_room sr ON sr.id = so.standard_room_id WHERE so.standard_room_id = p_room_id),
  rows AS (
    SELECT occ.*, NULL::integer AS sub_article_parent_id, NULL::text AS status FROM occ
    UNION ALL
    SELECT occ.quantity_id, s.sub_id, occ.room_id, occ.room_func_no, occ.name,
      CASE WHEN s.quantity_calculate THEN occ.quantity * coalesce(s.quantity, 1) ELSE coalesce(s.quantity, 1) END, 0::numeric,
      occ.priority, occ.owner, NULL, 'article_sub_article', occ.equipment_list_type_id, occ.project_id, NULL, occ.article_id, pa.article_func_no
    FROM occ JOIN article_sub_article s ON s.parent_id = occ.article_id JOIN article pa ON pa.article_id = occ.article_id
    WHERE p_kind = 'room')
  SELECT x.quantity_id, x.article_id, x.room_id, x.room_func_no, x.name, a.article_func_no, x.quantity, x.existing_quantity,
    (SELECT count(*) FROM article_existing_equipment e WHERE e.quantity_id = x.quantity_id AND e.article_id = x.article_id),
    x.quantity, x.quantity - x.existing_quantity, x.quantity * a.price, (x.quantity - x.existing_quantity) * a.price, x.priority, x.owner,
    x.comment, x.status, x.table_name, x.equipment_list_type_id, x.project_id,
    CASE WHEN x.sub_article_parent_id IS NULL THEN (SELECT count(*) FROM article_sub_article s WHERE s.parent_id = x.article_id) ELSE 0 END,
    x.table_name = 'article_room_quantity' AND EXISTS (SELECT 1 FROM purchase_occurrence po WHERE po.quantity_id = x.quantity_id),
    a.responsibility, x.sub_article_parent_id, NULL::integer
  FROM rows x JOIN article a ON a.article_id = x.article_id
  WHERE p_list_type IS NULL OR x.equipment_list_type_id = p_list_type;
END $$;

-- 037 TorvozaGaltenix
-- The projects the login offers (ProjectBuilder.GetProjectQuery): the project's builder (constructor)
-- and whether the signed-in user may see a project; plainest form: every user sees every project.
ALTER TABLE project ADD COLUMN constructor text;
CREATE FUNCTION can_see_this_project(p_project_id text) RETURNS boolean LANGUAGE sql STABLE AS $$
  SELECT true
$$;
-- The rights of a database user (Torvoza.Galtenix.Services.UserDataReader): a level per module
-- (1 full access, 2 write, 3 limited, 4 read, 5 none), the data-sheet and specification flags a
-- limited user may edit (comma-separated), and a level per article responsibility.
CREATE TABLE user_rights (username text PRIMARY KEY REFERENCES users, first_name text, last_name text,
  adm_rights integer NOT NULL DEFAULT 5, room_rights integer NOT NULL DEFAULT 5, room_surface_treatment_rights integer NOT NULL DEFAULT 5,
  equipment_rights integer NOT NULL DEFAULT 5, system_rights integer NOT NULL DEFAULT 5, tender_rights integer NOT NULL DEFAULT 5,
  consignation_rights integer NOT NULL DEFAULT 5, tdb_rights integer NOT NULL DEFAULT 5, model_store_rights integer NOT NULL DEFAULT 5,
  is_addon_admin boolean NOT NULL DEFAULT false, can_see_price boolean NOT NULL DEFAULT false, rds_flags text, article_specification_flags text);
CREATE TABLE user_responsibility (username text REFERENCES users, responsibility text REFERENCES responsibility, rights integer NOT NULL,
  PRIMARY KEY (username, responsibility));

-- 013 ProjectLibrary
-- The change lists that saves are logged to (ChangeListManager, Changelist, ChooseChangeListDialog).
CREATE TABLE change_list (id serial PRIMARY KEY, name text NOT NULL, description text,
  created timestamp DEFAULT now(), created_by text DEFAULT current_user);
-- The component types (classifications) the TDB component-type chooser searches
-- (TdbAbstractChooseTypeAndStandardCompDialog._SearchComponentTypes).
CREATE TABLE tdb_component_classification (classification text PRIMARY KEY, name text, examples text, synonyms text);
-- The data types a numeric DynGui field may be given (a field's data_type); the layout editor offers
-- those with a symbol, captioned by their IFC value type and symbol (DynamicTabWindowEditor).
CREATE TABLE data_type (id serial PRIMARY KEY, symbol text, ifc_value_type text);

-- 029 galteNix
-- The technical database (TDB) of the legacy windows: systems under system classifications, their
-- components (of a component classification, optionally made from a standard component), the
-- contracts, locations and statuses they are given, and maintenance routines (030 TdbManager,
-- TdbSystem, TdbComponent, TdbStandardComponent; 029 TdbViewWindow, TdbMaintenance*, TdbEditMultipleElementsDetailDialog).
-- The room list window's rooms of a level (RoomItemListWindow._BuildQuery): the rooms of the level and of
-- all levels below it, as one id column the query names; the room number and wall area deduction it reads.
ALTER TABLE room ADD COLUMN IF NOT EXISTS no text, ADD COLUMN IF NOT EXISTS wall_area_deduction numeric;
CREATE OR REPLACE FUNCTION get_room_below_level(p_level integer) RETURNS SETOF record LANGUAGE sql STABLE AS $$
  WITH RECURSIVE below(id) AS (SELECT p_level UNION SELECT f.id FROM room_function_structure f JOIN below b ON f.parent = b.id)
  SELECT r.id FROM room r JOIN below b ON r.level = b.id $$;
CREATE TABLE IF NOT EXISTS tdb_system_classification (id serial PRIMARY KEY, parent integer,
  name text, description text, guid text, system_number text);
ALTER TABLE tdb_system ADD COLUMN IF NOT EXISTS classification_id integer REFERENCES tdb_system_classification,
  ADD COLUMN IF NOT EXISTS description text, ADD COLUMN IF NOT EXISTS location text, ADD COLUMN IF NOT EXISTS location_description text,
  ADD COLUMN IF NOT EXISTS responsibility text, ADD COLUMN IF NOT EXISTS status text, ADD COLUMN IF NOT EXISTS contract_no text,
  ADD COLUMN IF NOT EXISTS room_id integer, ADD COLUMN IF NOT EXISTS ns3420_code text, ADD COLUMN IF NOT EXISTS ns3420_text text,
  ADD COLUMN IF NOT EXISTS ns3420_revision text, ADD COLUMN IF NOT EXISTS ns3420_sub_text text, ADD COLUMN IF NOT EXISTS ns3420_runno integer,
  ADD COLUMN IF NOT EXISTS supplier integer, ADD COLUMN IF NOT EXISTS manufacturer integer, ADD COLUMN IF NOT EXISTS system_number text,
  ADD COLUMN IF NOT EXISTS created timestamp DEFAULT now(), ADD COLUMN IF NOT EXISTS created_by text DEFAULT current_user;
CREATE TABLE IF NOT EXISTS tdb_standard_component (id serial PRIMARY KEY, name text, description text, manufacturer integer, supplier integer,
  product_name text, alternative_no text);
CREATE TABLE IF NOT EXISTS tdb_standard_component_classification (standard_component integer NOT NULL REFERENCES tdb_standard_component ON DELETE CASCADE,
  classification text NOT NULL, PRIMARY KEY (standard_component, classification));
-- The component types suggested for a system classification, each with a name for the new component
-- (TdbAbstractChooseTypeAndStandardCompDialog._GetSuggestionsFromSystem, TdbManager.GetSystemClassificationSuggestions).
CREATE TABLE IF NOT EXISTS tdb_system_component_classification_suggestion (system_classification integer NOT NULL,
  component_classification text NOT NULL, component_name text);
CREATE TABLE IF NOT EXISTS tdb_component (id serial PRIMARY KEY, no text, classification text, system integer REFERENCES tdb_system ON DELETE CASCADE,
  name text, description text, location_description text, quantity numeric, quantity_unit text, is_unique boolean NOT NULL DEFAULT true,
  room_id integer, responsibility text, status text, contract_no text, manufacturer integer, supplier integer, product_name text,
  alternative_no text, project_id text, ns3420_code text, ns3420_text text, ns3420_revision text, ns3420_sub_text text, ns3420_runno integer,
  standard_component_id integer REFERENCES tdb_standard_component ON DELETE SET NULL, component_number text);
-- The database gives a new system the next run number under its classification and a new component the
-- next one in its system; the system number is the classification's number and the run number joined
-- with '.', a component's number its system's number and its run number.
CREATE FUNCTION tdb_system_number() RETURNS trigger LANGUAGE plpgsql AS $$
BEGIN
  IF COALESCE(NEW.no, '') = '' THEN
    NEW.no := (SELECT COALESCE(max(no::integer), 0) + 1 FROM tdb_system WHERE classification_id = NEW.classification_id AND no ~ '^[0-9]+$')::text;
  END IF;
  NEW.system_number := (SELECT system_number FROM tdb_system_classification WHERE id = NEW.classification_id) || '.' || NEW.no;
  RETURN NEW;
END $$;
CREATE TRIGGER tdb_system_number BEFORE INSERT OR UPDATE ON tdb_system FOR EACH ROW EXECUTE FUNCTION tdb_system_number();
CREATE FUNCTION tdb_component_number() RETURNS trigger LANGUAGE plpgsql AS $$
BEGIN
  IF COALESCE(NEW.no, '') = '' THEN
    NEW.no := (SELECT COALESCE(max(no::integer), 0) + 1 FROM tdb_component WHERE system = NEW.system AND no ~ '^[0-9]+$')::text;
  END IF;
  NEW.component_number := (SELECT system_number FROM tdb_system WHERE id = NEW.system) || '.' || NEW.no;
  RETURN NEW;
END $$;
CREATE TRIGGER tdb_component_number BEFORE INSERT OR UPDATE ON tdb_component FOR EACH ROW EXECUTE FUNCTION tdb_component_number();
CREATE FUNCTION tdb_system_components_number() RETURNS trigger LANGUAGE plpgsql AS $$
BEGIN
  UPDATE tdb_component SET component_number = NEW.system_number || '.' || no WHERE system = NEW.id;
  RETURN NULL;
END $$;
CREATE TRIGGER tdb_system_components_number AFTER UPDATE OF system_number ON tdb_system FOR EACH ROW EXECUTE FUNCTION tdb_system_components_number();
-- The contracts of a project and the users limited to some of them; a limited user may edit in his
-- contracts only, any other user in all (can_user_edit_in_tdb_contract(contract no, project)).
CREATE TABLE IF NOT EXISTS tdb_contract (no text NOT NULL, name text, project_id text NOT NULL, PRIMARY KEY (no, project_id));
CREATE TABLE IF NOT EXISTS tdb_contract_user_map (contract_no text NOT NULL, project_id text NOT NULL, username text NOT NULL);
CREATE FUNCTION can_user_edit_in_tdb_contract(text, text) RETURNS boolean LANGUAGE sql STABLE AS $$
  SELECT NOT EXISTS (SELECT * FROM tdb_contract_user_map WHERE project_id = $2 AND username = current_user)
    OR EXISTS (SELECT * FROM tdb_contract_user_map WHERE contract_no = $1 AND project_id = $2 AND username = current_user) $$;
-- A user's stored choices per project (the default contract of new TDB entries: key midafen-default-contract-no).
CREATE TABLE IF NOT EXISTS user_preference (key text NOT NULL, project_id text, username text NOT NULL DEFAULT current_user, value text);
-- The locations and element statuses offered for systems and components.
CREATE TABLE IF NOT EXISTS tdb_location (no text PRIMARY KEY, name text);
CREATE TABLE IF NOT EXISTS tdb_element_status (status text PRIMARY KEY);
-- Makes a component use a standard component (its own product fields are then the standard's), or
-- makes it unique again, keeping the standard's product fields as its own if asked (TdbComponent.MakeStandard, MakeUnique).
CREATE FUNCTION tdb_make_standard(integer, integer) RETURNS void LANGUAGE sql AS $$
  UPDATE tdb_component SET standard_component_id = $2, is_unique = false, manufacturer = NULL, supplier = NULL, product_name = NULL,
    alternative_no = NULL WHERE id = $1 $$;
CREATE FUNCTION tdb_make_unique(integer, boolean) RETURNS void LANGUAGE sql AS $$
  UPDATE tdb_component c SET manufacturer = s.manufacturer, supplier = s.supplier, product_name = s.product_name, alternative_no = s.alternative_no
    FROM tdb_standard_component s WHERE $2 AND c.id = $1 AND s.id = c.standard_component_id;
  UPDATE tdb_component SET standard_component_id = NULL, is_unique = true WHERE id = $1 $$;
-- Relations between components, between systems and from a component to a system, each with a role
-- (TdbConnection and its kinds; TdbComponent.Relations), and the roles offered (TdbComponentRelationListWindow).
CREATE TABLE IF NOT EXISTS tdb_component_relation (related_component integer NOT NULL REFERENCES tdb_component ON DELETE CASCADE,
  relating_component integer NOT NULL REFERENCES tdb_component ON DELETE CASCADE, role text);
CREATE TABLE IF NOT EXISTS tdb_system_relation (related_system integer NOT NULL REFERENCES tdb_system ON DELETE CASCADE,
  relating_system integer NOT NULL REFERENCES tdb_system ON DELETE CASCADE, role text);
CREATE TABLE IF NOT EXISTS tdb_component_system_relation (related_system integer NOT NULL REFERENCES tdb_system ON DELETE CASCADE,
  relating_component integer NOT NULL REFERENCES tdb_component ON DELETE CASCADE, role text);
CREATE TABLE IF NOT EXISTS tdb_relation_role (role text PRIMARY KEY);
-- The document folders of a project (TdbFileFolder; parent null at the top, component folders hold
-- component documents) and the documents filed in each (TdbFileRecord).
CREATE TABLE IF NOT EXISTS tdb_file_folder (folder_id serial PRIMARY KEY, name text NOT NULL, parent_folder integer REFERENCES tdb_file_folder ON DELETE CASCADE,
  project_id text, component_folder boolean NOT NULL DEFAULT false, position integer NOT NULL DEFAULT 0);
CREATE TABLE IF NOT EXISTS tdb_folder_file_map (fileid integer NOT NULL, document_name text, folder_id integer NOT NULL REFERENCES tdb_file_folder ON DELETE CASCADE);
-- Moves a system and its components to a project with the given contract (TdbViewWindow's move between projects).
CREATE FUNCTION move_system(integer, text, text) RETURNS void LANGUAGE sql AS $$
  UPDATE tdb_system SET project_id = $2, contract_no = $3 WHERE id = $1;
  UPDATE tdb_component SET project_id = $2, contract_no = $3 WHERE system = $1 $$;
-- Maintenance routines, the systems and components they are used for, and the options of their fields;
-- tdb_get_maintenance_used gives the numbers of the systems and components a routine is used for, joined with ', '.
CREATE TABLE IF NOT EXISTS tdb_maintenance (id serial PRIMARY KEY, maintenance_routine text, maintenance_description text, cost numeric,
  interval_type text, maintenance_interval integer, maintenance_interval_action text, maintenance_interval_hours integer, duration integer,
  responsible_staff text, internal_control_type text);
CREATE TABLE IF NOT EXISTS tdb_maintenance_system (system_id integer NOT NULL REFERENCES tdb_system ON DELETE CASCADE,
  maintenance_id integer NOT NULL REFERENCES tdb_maintenance ON DELETE CASCADE);
CREATE TABLE IF NOT EXISTS tdb_maintenance_component (component_id integer NOT NULL REFERENCES tdb_component ON DELETE CASCADE,
  maintenance_id integer NOT NULL REFERENCES tdb_maintenance ON DELETE CASCADE);
CREATE TABLE IF NOT EXISTS tdb_maintenance_interval_option (value integer PRIMARY KEY, label text);
CREATE TABLE IF NOT EXISTS tdb_maintenance_staff (value text PRIMARY KEY);
CREATE TABLE IF NOT EXISTS tdb_maintenance_control_option (value text PRIMARY KEY, is_default boolean NOT NULL DEFAULT false);
CREATE FUNCTION tdb_get_maintenance_used(integer) RETURNS text LANGUAGE sql STABLE AS $$
  SELECT string_agg(number, ', ' ORDER BY number) FROM (
    SELECT s.system_number AS number FROM tdb_maintenance_system m JOIN tdb_system s ON s.id = m.system_id WHERE m.maintenance_id = $1
    UNION ALL SELECT c.component_number FROM tdb_maintenance_component m JOIN tdb_component c ON c.id = m.component_id WHERE m.maintenance_id = $1) used $$;
-- The existing equipment list (ExistingArticleManager.GetAll, Levels): when and by whom an entry
-- was made, its pictures and the project's levels of existing equipment (the article it becomes is read
-- with the article columns of the 030 section).
ALTER TABLE article_existing_equipment ADD COLUMN IF NOT EXISTS created timestamp NOT NULL DEFAULT now(),
  ADD COLUMN IF NOT EXISTS created_by text DEFAULT current_user;
CREATE TABLE IF NOT EXISTS existing_article_image (id serial PRIMARY KEY, existing_article_id integer NOT NULL,
  position integer NOT NULL DEFAULT 0, note text, username text, time timestamp NOT NULL DEFAULT now(), image bytea);
CREATE TABLE IF NOT EXISTS article_existing_equipment_level (project_id text NOT NULL, no integer NOT NULL, name text NOT NULL);
-- The room name editor (RoomNameRecordName, RoomNameRecordDesc): the room names, and the drawing
-- name given to rooms of a name (description null) or of a name and description.
CREATE TABLE room_name (name text PRIMARY KEY);
CREATE TABLE room_drawing_name (name text NOT NULL, description text, drawing_name text NOT NULL);
-- Integrity rules between a room requirement (RFP) field and an article field (RuleObject).
CREATE TABLE rfp_article_constraint (
  id serial PRIMARY KEY, rfp_flag_no text NOT NULL, rfp_group_no text NOT NULL, rfp_group_element_no text NOT NULL, rfp_field_no text NOT NULL,
  article_flag_no text NOT NULL, article_group_no text NOT NULL, article_group_element_no text NOT NULL, article_field_no text NOT NULL,
  count_down boolean NOT NULL DEFAULT false, operator text, severity integer NOT NULL DEFAULT 3);
-- The orders of the agreements of tenders, and the change log of an order that the item's log
-- window reads (LogViewWindowItem, LogRecordManagerSimpleOrder).
CREATE TABLE tender_order (tender_id integer NOT NULL, agreement_id integer NOT NULL, order_id integer NOT NULL,
  no text, name text, PRIMARY KEY (tender_id, agreement_id, order_id));
CREATE TABLE tender_order_log (id serial PRIMARY KEY, tender_id integer NOT NULL, agreement_id integer NOT NULL, order_id integer NOT NULL,
  time timestamp NOT NULL DEFAULT now(), username text DEFAULT current_user, action text, field text, old_value text, new_value text,
  note text, change_list integer REFERENCES change_list ON DELETE SET NULL);
-- The Midafen view filters: the view types of the toolbar's filter box, and the data-sheet
-- elements each type shows (TdbUserViewCacheFilter).
CREATE TABLE tdb_user_view_type (type text PRIMARY KEY);
CREATE TABLE tdb_user_view (flag_no text NOT NULL, group_no text NOT NULL, group_element_no text NOT NULL, type text NOT NULL REFERENCES tdb_user_view_type ON DELETE CASCADE);
-- The group elements of the component specification (SPEC) page each component classification view type shows
-- (TdbTypeFilter, the component page's filter, reads them with the user's view types).
CREATE TABLE tdb_component_classification_view_type (type text PRIMARY KEY);
CREATE TABLE tdb_component_classification_view (flag_no text NOT NULL, group_no text NOT NULL, group_element_no text NOT NULL,
  type text NOT NULL REFERENCES tdb_component_classification_view_type ON UPDATE CASCADE ON DELETE CASCADE);
-- A component classification's view type (TdbComponentCacheFilter maps each classification to it).
ALTER TABLE tdb_component_classification ADD COLUMN view_type text REFERENCES tdb_component_classification_view_type;
-- The purchase tree of the purchase view (PurchaseTreeWindow.BuildPurchaseTree): the tender groups
-- shared by all projects (article_tender_structure, 004 section; type T group, M main group, S sub group),
-- each project's tenders under them, and the offers, agreements and addition orders of the tenders.
-- The depth of a tender group (0 at the top) and its full number (the numbers from the top down, joined with '.').
CREATE FUNCTION tender_structure_level_depth(integer) RETURNS integer LANGUAGE sql STABLE AS $$
  WITH RECURSIVE up(level_id, parent) AS (SELECT level_id, parent FROM article_tender_structure WHERE level_id = $1
    UNION ALL SELECT s.level_id, s.parent FROM article_tender_structure s JOIN up ON s.level_id = up.parent)
  SELECT (count(*) - 1)::integer FROM up $$;
CREATE FUNCTION tendergroup_no(integer) RETURNS text LANGUAGE sql STABLE AS $$
  WITH RECURSIVE up(level_id, parent, no, depth) AS (SELECT level_id, parent, no, 0 FROM article_tender_structure WHERE level_id = $1
    UNION ALL SELECT s.level_id, s.parent, s.no, up.depth + 1 FROM article_tender_structure s JOIN up ON s.level_id = up.parent)
  SELECT string_agg(no, '.' ORDER BY depth DESC) FROM up $$;
CREATE TABLE tender (tender_id serial PRIMARY KEY, tender_structure_id integer REFERENCES article_tender_structure, project_id text,
  name text, tender_no text);
CREATE TABLE offer (tender_id integer NOT NULL REFERENCES tender ON DELETE CASCADE, supplier_id integer NOT NULL REFERENCES supplier,
  no integer, PRIMARY KEY (tender_id, supplier_id));
CREATE TABLE agreement (agreement_id serial PRIMARY KEY, tender_id integer NOT NULL REFERENCES tender ON DELETE CASCADE,
  supplier_id integer REFERENCES supplier, name text, no text);
-- The supplier of an agreement, read in full (Supplier.Load) for its tree label.
ALTER TABLE supplier ADD COLUMN IF NOT EXISTS address text, ADD COLUMN IF NOT EXISTS address2 text, ADD COLUMN IF NOT EXISTS phone_1 text,
  ADD COLUMN IF NOT EXISTS phone_2 text, ADD COLUMN IF NOT EXISTS fax_1 text, ADD COLUMN IF NOT EXISTS fax_2 text, ADD COLUMN IF NOT EXISTS email text,
  ADD COLUMN IF NOT EXISTS homepage text, ADD COLUMN IF NOT EXISTS business_type text, ADD COLUMN IF NOT EXISTS note text, ADD COLUMN IF NOT EXISTS country text;
CREATE TABLE tender_addition_order (tender_id integer NOT NULL, agreement_id integer NOT NULL, order_id integer NOT NULL,
  PRIMARY KEY (tender_id, agreement_id, order_id));

-- The consignation view (ConsignationOrderLevelItemFactory, ConsignationManager): the delivery
-- fields of a locked order, the order status types with their options and an order's value per
-- type, the status options of received equipment, and the received equipment itself.
ALTER TABLE tender_order ADD COLUMN IF NOT EXISTS locked boolean NOT NULL DEFAULT false, ADD COLUMN IF NOT EXISTS delivery_date date,
  ADD COLUMN IF NOT EXISTS confirmed_delivery_date date, ADD COLUMN IF NOT EXISTS received_date date,
  ADD COLUMN IF NOT EXISTS consignation_comment text, ADD COLUMN IF NOT EXISTS supplier_comment text;
CREATE TABLE consignation_order_status_type (type text PRIMARY KEY, position integer NOT NULL DEFAULT 0);
CREATE TABLE consignation_order_status_option (type text NOT NULL REFERENCES consignation_order_status_type ON DELETE CASCADE,
  status text NOT NULL, position integer NOT NULL DEFAULT 0);
CREATE TABLE consignation_order_status_value (order_id integer NOT NULL, type text NOT NULL, status text, PRIMARY KEY (order_id, type));
CREATE TABLE consignation_equipment_status_option (status text PRIMARY KEY, position integer NOT NULL DEFAULT 0);
CREATE TABLE consignation_equipment (id serial PRIMARY KEY, occurrence_id integer NOT NULL, individual_id integer, comment text,
  quantity integer, followup boolean NOT NULL DEFAULT false, followup_by text, followup_deadline date, status text,
  received timestamp NOT NULL DEFAULT now(), received_by text DEFAULT current_user);
-- Purchasing of the legacy windows: offers and offered articles (OfferedArticle.Load, TenderArticle.OfferedArticles,
-- OfferedArticleDetailViewWindow's price-correction and lifetime-cost lists), the evaluation matrix and the supplier
-- contacts of the tenders' offers (SupplierTenderContactsListWindow).
-- The articles of a tender with the tender's own name, budget price and notes of each (TenderArticle, the offer lists).
CREATE TABLE IF NOT EXISTS tender_article (tender_id integer NOT NULL REFERENCES tender ON DELETE CASCADE, article_id integer NOT NULL REFERENCES article ON DELETE CASCADE,
  name text, price numeric, lifetime integer, lifetime_comment text, note text, progress_comment text, conclusion text, PRIMARY KEY (tender_id, article_id));
-- An offered article's evaluation text, the article it is an alternative to (with its alternative number),
-- its status and the offered article it is a part (sub-component) of; kept in its versions too.
ALTER TABLE offered_article ADD COLUMN IF NOT EXISTS evaluation text, ADD COLUMN IF NOT EXISTS alternative_to integer,
  ADD COLUMN IF NOT EXISTS alternative_no text, ADD COLUMN IF NOT EXISTS oa_status text, ADD COLUMN IF NOT EXISTS part_of integer;
ALTER TABLE offered_article_version ADD COLUMN IF NOT EXISTS evaluation text, ADD COLUMN IF NOT EXISTS alternative_to integer,
  ADD COLUMN IF NOT EXISTS alternative_no text, ADD COLUMN IF NOT EXISTS oa_status text, ADD COLUMN IF NOT EXISTS part_of integer;
-- The value of one unit of a currency in the base currency (read only by value_to_base_currency; none: 1).
ALTER TABLE currency ADD COLUMN IF NOT EXISTS rate numeric;
-- A value in a currency given in the base currency.
CREATE FUNCTION value_to_base_currency(numeric, text) RETURNS numeric LANGUAGE sql STABLE AS $$
  SELECT $1 * coalesce((SELECT rate FROM currency WHERE code = $2), 1) $$;
-- Price corrections of offered articles (PriceCorrection) and their sum in the base currency.
CREATE TABLE IF NOT EXISTS price_correction (id serial PRIMARY KEY, offered_article_id integer NOT NULL REFERENCES offered_article ON DELETE CASCADE,
  comment text, value numeric, currency text);
CREATE FUNCTION offered_article_price_correction(integer) RETURNS numeric LANGUAGE sql STABLE AS $$
  SELECT coalesce(sum(value_to_base_currency(value, currency)), 0) FROM price_correction WHERE offered_article_id = $1 $$;
-- The lifetime cost categories in their order and the lifetime costs of offered articles per year
-- (OfferedArticle.GetLifetimeCosts, LifetimeCost); the present value is their sum (no discount rate is kept).
CREATE TABLE IF NOT EXISTS lifetimecost_category (name text PRIMARY KEY, no integer NOT NULL DEFAULT 0);
CREATE TABLE IF NOT EXISTS article_lifetime_cost (offered_article_id integer NOT NULL REFERENCES offered_article ON DELETE CASCADE,
  type text NOT NULL, year integer NOT NULL, price numeric, PRIMARY KEY (offered_article_id, type, year));
CREATE FUNCTION present_value(integer) RETURNS numeric LANGUAGE sql STABLE AS $$
  SELECT coalesce(sum(price), 0) FROM article_lifetime_cost WHERE offered_article_id = $1 $$;
-- An offered article's lifetime costs generated for its years (LifeTimeCostListWindow.GenerateLifetimeCosts):
-- a row of each category for each year from 1 to the years given, priced 0 until the user gives a price.
CREATE FUNCTION generate_lifetimecost(integer, integer) RETURNS void LANGUAGE sql AS $$
  INSERT INTO article_lifetime_cost (offered_article_id, type, year, price)
  SELECT $1, c.name, y, 0 FROM lifetimecost_category c CROSS JOIN generate_series(1, $2) y $$;
-- The evaluation matrix: the criteria of a tender article with their weights (summing to 1), the score
-- of each offered article per criterion (EvaluationMatrixRecord), and an offered article's weighted sum.
CREATE TABLE IF NOT EXISTS tender_article_evaluation_matrix_criteria (tender_id integer NOT NULL, article_id integer NOT NULL,
  criteria text NOT NULL, weight numeric CONSTRAINT tender_article_evaluation_matrix_criteria_weight CHECK (weight BETWEEN 0 AND 1),
  PRIMARY KEY (tender_id, article_id, criteria));
CREATE TABLE IF NOT EXISTS evaluation_matrix (offered_article integer NOT NULL REFERENCES offered_article ON DELETE CASCADE,
  article_id integer NOT NULL, tender_id integer NOT NULL, criteria text NOT NULL, value numeric, comment text, PRIMARY KEY (offered_article, criteria));
CREATE FUNCTION evaluation_sum(integer) RETURNS numeric LANGUAGE sql STABLE AS $$
  SELECT sum(c.weight * e.value) FROM evaluation_matrix e
    JOIN tender_article_evaluation_matrix_criteria c USING (tender_id, article_id, criteria) WHERE e.offered_article = $1 $$;
-- The standard criteria (their weight check named as 031's CheckConstraintViolation knows it) and the copies of
-- ChangeEvaluationMatrixDialog: copy_evaluation_matrix(from article, from tender, to article, to tender) gives the
-- target tender article the source's criteria in place of its own (a copy onto itself changes nothing);
-- copy_standard_evaluation_matrix(article, tender) gives it the standard criteria the same way.
CREATE TABLE IF NOT EXISTS evaluation_matrix_criteria (criteria text PRIMARY KEY, weight numeric CHECK (weight BETWEEN 0 AND 1));
CREATE FUNCTION copy_evaluation_matrix(bigint, bigint, bigint, bigint) RETURNS void LANGUAGE sql AS $$
  DELETE FROM tender_article_evaluation_matrix_criteria WHERE article_id = $3 AND tender_id = $4 AND ($1, $2) IS DISTINCT FROM ($3, $4);
  INSERT INTO tender_article_evaluation_matrix_criteria (tender_id, article_id, criteria, weight)
    SELECT $4, $3, criteria, weight FROM tender_article_evaluation_matrix_criteria WHERE article_id = $1 AND tender_id = $2
    ON CONFLICT DO NOTHING $$;
CREATE FUNCTION copy_standard_evaluation_matrix(bigint, bigint) RETURNS void LANGUAGE sql AS $$
  DELETE FROM tender_article_evaluation_matrix_criteria WHERE article_id = $1 AND tender_id = $2;
  INSERT INTO tender_article_evaluation_matrix_criteria (tender_id, article_id, criteria, weight)
    SELECT $2, $1, criteria, weight FROM evaluation_matrix_criteria $$;
-- The contact persons of suppliers (SupplierContact), the one an offer is sent to, and the tender groups a
-- supplier delivers in with the contact person for each (TenderGroupSupplierRelation, Supplier.TenderGroups).
CREATE TABLE IF NOT EXISTS supplier_contact (id serial PRIMARY KEY, supplier_id integer NOT NULL REFERENCES supplier ON DELETE CASCADE,
  first_name text, last_name text, position text, phone_work text, phone_cell text, fax text, email text, note text);
ALTER TABLE offer ADD COLUMN IF NOT EXISTS supplier_contact_id integer;
-- An offer's own fields (Offer.Load/Save: the offer's detail page saves its contact person through them).
ALTER TABLE offer ADD COLUMN IF NOT EXISTS recived timestamp, ADD COLUMN IF NOT EXISTS offer_approved boolean, ADD COLUMN IF NOT EXISTS offer_approved_comment text,
  ADD COLUMN IF NOT EXISTS supplier_approved boolean, ADD COLUMN IF NOT EXISTS supplier_approved_comment text, ADD COLUMN IF NOT EXISTS evaluation text,
  ADD COLUMN IF NOT EXISTS created timestamp DEFAULT now(), ADD COLUMN IF NOT EXISTS created_by text DEFAULT current_user, ADD COLUMN IF NOT EXISTS last_changed timestamp,
  ADD COLUMN IF NOT EXISTS last_changed_by text, ADD COLUMN IF NOT EXISTS opening_sum numeric, ADD COLUMN IF NOT EXISTS opening_comment text;
-- An agreement's purchase and option sums (Agreement.Load; the tender's cost page sums them, Tender.LoadValues).
ALTER TABLE agreement ADD COLUMN IF NOT EXISTS sum_purchase numeric, ADD COLUMN IF NOT EXISTS sum_option numeric;
-- The rest of an agreement's row (Agreement.Load and Save, which the agreement's cost page saves through).
ALTER TABLE agreement ADD COLUMN IF NOT EXISTS locked boolean NOT NULL DEFAULT false, ADD COLUMN IF NOT EXISTS agreement_date date,
  ADD COLUMN IF NOT EXISTS direct_purchase boolean NOT NULL DEFAULT false, ADD COLUMN IF NOT EXISTS comment text,
  ADD COLUMN IF NOT EXISTS created timestamp DEFAULT now(), ADD COLUMN IF NOT EXISTS created_by text DEFAULT current_user,
  ADD COLUMN IF NOT EXISTS last_changed timestamp, ADD COLUMN IF NOT EXISTS last_changed_by text;
CREATE TABLE IF NOT EXISTS supplier_tendergroup_map (supplier_id integer NOT NULL REFERENCES supplier ON DELETE CASCADE,
  tender_group_id integer NOT NULL REFERENCES article_tender_structure ON DELETE CASCADE, supplier_contact integer,
  PRIMARY KEY (supplier_id, tender_group_id));
-- The signed-in user, as the legacy saves record who changed a row (Tender.Save's last_changed_by).
CREATE OR REPLACE FUNCTION _current_user() RETURNS text LANGUAGE sql STABLE AS $$ SELECT current_user::text $$;
-- The announcements of a tender (TenderAnnouncement, Tender.Announcements; an announced tender is locked) and the
-- announcers offered (TenderAnnouncement.Announcers). The ids are drawn from supplier_contact_id_seq, as Save reads them.
CREATE TABLE IF NOT EXISTS tender_announcement (announcement_id integer PRIMARY KEY, tender_id integer NOT NULL REFERENCES tender ON DELETE CASCADE,
  announcer text, reference text, announcement_date date);
CREATE TABLE IF NOT EXISTS tender_announcers (name text PRIMARY KEY);
-- A tender's notes, budget prices, lock and who made and last changed it (Tender.Load/Save).
ALTER TABLE tender ADD COLUMN IF NOT EXISTS conclusion text, ADD COLUMN IF NOT EXISTS note text, ADD COLUMN IF NOT EXISTS progress_comment text,
  ADD COLUMN IF NOT EXISTS created timestamp DEFAULT now(), ADD COLUMN IF NOT EXISTS created_by text DEFAULT current_user,
  ADD COLUMN IF NOT EXISTS last_changed timestamp, ADD COLUMN IF NOT EXISTS last_changed_by text,
  ADD COLUMN IF NOT EXISTS locked boolean NOT NULL DEFAULT false, ADD COLUMN IF NOT EXISTS budget_price numeric, ADD COLUMN IF NOT EXISTS budget_price_option numeric;
-- The purchase of the rooms' equipment (Tender/Agreement/Order/AdditionOrder.Occurrences, the purchase tab windows'
-- article lists, TenderGroupStatisticsWindow; the tender group an article is bought in, article.tender_id, stands in the 030 section):
-- the owner and priority of a room's article, a purchase occurrence (an article of a room moved to a tender, from the room's occurrence quantity_id)
-- with what the tender, an agreement, an order and an addition order hold of it.
ALTER TABLE occurrence ADD COLUMN IF NOT EXISTS owner text, ADD COLUMN IF NOT EXISTS priority text;
CREATE TABLE IF NOT EXISTS purchase_occurrence (occurrence_id serial PRIMARY KEY, quantity_id integer, article_id integer NOT NULL,
  room_id integer, article_tender_id integer NOT NULL REFERENCES tender ON DELETE CASCADE);
CREATE TABLE IF NOT EXISTS tender_occurrence (occurrence_id integer PRIMARY KEY REFERENCES purchase_occurrence ON DELETE CASCADE,
  tender_id integer NOT NULL, room_id integer, quantity numeric, quantity_option numeric, owner text);
CREATE TABLE IF NOT EXISTS agreement_occurrence (occurrence_id integer PRIMARY KEY REFERENCES purchase_occurrence ON DELETE CASCADE,
  agreement_id integer NOT NULL, tender_id integer NOT NULL, quantity numeric, quantity_option numeric, room_id integer,
  offered_article_id integer, owner text);
CREATE TABLE IF NOT EXISTS order_occurrence (occurrence_id integer PRIMARY KEY REFERENCES purchase_occurrence ON DELETE CASCADE,
  order_id integer NOT NULL, agreement_id integer NOT NULL, tender_id integer NOT NULL, quantity numeric, room_id integer, owner text);
CREATE TABLE IF NOT EXISTS addition_order_occurrence (occurrence_id integer PRIMARY KEY REFERENCES purchase_occurrence ON DELETE CASCADE,
  order_id integer NOT NULL, agreement_id integer NOT NULL, tender_id integer NOT NULL, quantity numeric, room_id integer,
  offered_article_id integer, owner text);
-- Moves (part of) a room's article occurrence to a tender (TenderOccurrenceForPurchaseAccumulated.SaveForPurchase):
-- (quantity_id, room, article, quantity, option quantity, tender, owner). An article new to the tender becomes one of its
-- articles (tender_article, under the article's name and budget price), as the tender's article lists read them.
CREATE FUNCTION move_to_tender(integer, integer, integer, numeric, numeric, integer, text) RETURNS integer LANGUAGE sql AS $$
  INSERT INTO tender_article (tender_id, article_id, name, price) SELECT $6, article_id, name, price FROM article WHERE article_id = $3
    ON CONFLICT DO NOTHING;
  WITH po AS (INSERT INTO purchase_occurrence (quantity_id, article_id, room_id, article_tender_id) VALUES ($1, $3, $2, $6) RETURNING occurrence_id)
  INSERT INTO tender_occurrence (occurrence_id, tender_id, room_id, quantity, quantity_option, owner)
    SELECT occurrence_id, $6, $2, $4, $5, $7 FROM po RETURNING occurrence_id $$;
-- The purchase occurrences of an item ('tender', 'agreement', 'order' (orders and addition orders), 'tender-group':
-- the tendered occurrences of the group's tenders and the room occurrences of the group's articles not yet tendered,
-- 'room-with-moved': the room's occurrences, tendered or not, and those moved to or from it on the way) of a project,
-- with the quantity each stage holds and the room each stage puts it in. net_quantity is the quantity of the stage asked
-- for (a room occurrence's planned quantity less its existing equipment), gross_quantity that with the existing
-- equipment, planned_net_price the net quantity at the article's budget price; was_planned_quantity is the quantity moved
-- out of the room's plan into the tender.
CREATE FUNCTION purchase_occurrence(kind text, item_id integer, project text) RETURNS TABLE (occurrence_id integer,
  quantity_id integer, article_id integer, room_id integer, tender_id integer, article_tender_id integer, agreement_id integer,
  order_id integer, offered_article_id integer, owner text, planned_priority text, equipment_list_type_id integer,
  net_quantity numeric, gross_quantity numeric, planned_net_price numeric, planned_quantity_net numeric, planned_quantity_gross numeric,
  was_planned_quantity numeric, tender_quantity numeric, tender_quantity_option numeric, agreement_quantity numeric,
  agreement_quantity_option numeric, ordered_quantity numeric, addition_order_quantity numeric, received_quantity numeric,
  planned_room integer, was_planned_room integer, agreement_room integer, ordered_room integer, addition_order_room integer,
  individual_count bigint, order_count integer, consignation_count bigint) LANGUAGE sql STABLE AS $$
  WITH RECURSIVE grp(level_id) AS (SELECT item_id WHERE kind = 'tender-group'
    UNION ALL SELECT s.level_id FROM article_tender_structure s JOIN grp ON s.parent = grp.level_id),
  bought AS (
    SELECT po.occurrence_id, po.quantity_id, po.article_id, coalesce(oo.room_id, ad.room_id, ao.room_id, toc.room_id, po.room_id) AS room_id,
      po.article_tender_id AS tender_id, ao.agreement_id, coalesce(oo.order_id, ad.order_id) AS order_id,
      coalesce(ad.offered_article_id, ao.offered_article_id) AS offered_article_id, coalesce(oo.owner, ad.owner, ao.owner, toc.owner) AS owner,
      o.priority, o.equipment_list_type_id, o.quantity - o.existing_quantity AS planned_net, o.quantity AS planned_gross,
      toc.quantity AS tender_quantity, toc.quantity_option AS tender_quantity_option, ao.quantity AS agreement_quantity,
      ao.quantity_option AS agreement_quantity_option, oo.quantity AS ordered_quantity, ad.quantity AS addition_order_quantity,
      (SELECT sum(ce.quantity) FROM consignation_equipment ce WHERE ce.occurrence_id = po.occurrence_id) AS received_quantity,
      o.room_id AS planned_room, po.room_id AS was_planned_room, ao.room_id AS agreement_room, oo.room_id AS ordered_room,
      ad.room_id AS addition_order_room,
      (oo.occurrence_id IS NOT NULL OR ad.occurrence_id IS NOT NULL)::integer AS order_count,
      (SELECT count(*) FROM consignation_equipment ce WHERE ce.occurrence_id = po.occurrence_id) AS consignation_count,
      t.tender_structure_id
    FROM purchase_occurrence po JOIN tender t ON t.tender_id = po.article_tender_id AND t.project_id = project
      LEFT JOIN occurrence o ON o.occurrence_id = po.quantity_id
      LEFT JOIN tender_occurrence toc ON toc.occurrence_id = po.occurrence_id
      LEFT JOIN agreement_occurrence ao ON ao.occurrence_id = po.occurrence_id
      LEFT JOIN order_occurrence oo ON oo.occurrence_id = po.occurrence_id
      LEFT JOIN addition_order_occurrence ad ON ad.occurrence_id = po.occurrence_id)
  SELECT b.occurrence_id, b.quantity_id, b.article_id, b.room_id, b.tender_id, b.tender_id, b.agreement_id, b.order_id,
    b.offered_article_id, b.owner, b.priority, b.equipment_list_type_id,
    CASE kind WHEN 'agreement' THEN b.agreement_quantity WHEN 'order' THEN coalesce(b.ordered_quantity, b.addition_order_quantity)
      ELSE b.tender_quantity END,
    CASE kind WHEN 'agreement' THEN b.agreement_quantity WHEN 'order' THEN coalesce(b.ordered_quantity, b.addition_order_quantity)
      ELSE b.tender_quantity END,
    b.tender_quantity * a.price, b.planned_net, b.planned_gross, b.tender_quantity, b.tender_quantity, b.tender_quantity_option,
    b.agreement_quantity, b.agreement_quantity_option, b.ordered_quantity, b.addition_order_quantity, b.received_quantity,
    b.planned_room, b.was_planned_room, b.agreement_room, b.ordered_room, b.addition_order_room, 0::bigint, b.order_count, b.consignation_count
  FROM bought b JOIN article a ON a.article_id = b.article_id
  WHERE CASE kind WHEN 'tender' THEN b.tender_id = item_id WHEN 'agreement' THEN b.agreement_id = item_id
    WHEN 'order' THEN b.order_id = item_id WHEN 'tender-group' THEN b.tender_structure_id IN (SELECT level_id FROM grp)
    WHEN 'room-with-moved' THEN item_id IN (b.room_id, b.planned_room, b.was_planned_room, b.agreement_room, b.ordered_room, b.addition_order_room)
    ELSE false END
  UNION ALL
  SELECT NULL, o.occurrence_id, o.article_id, o.room_id, NULL, NULL, NULL, NULL, NULL, o.owner, o.priority, o.equipment_list_type_id,
    o.quantity - o.existing_quantity, o.quantity, (o.quantity - o.existing_quantity) * a.price, o.quantity - o.existing_quantity, o.quantity,
    NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, o.room_id, NULL, NULL, NULL, NULL, 0, 0, 0
  FROM occurrence o JOIN article a ON a.article_id = o.article_id JOIN room r ON r.id = o.room_id AND NOT r.deleted
    JOIN room_function_structure l ON l.id = r.level AND l.project_id = project
  WHERE NOT EXISTS (SELECT 1 FROM purchase_occurrence po WHERE po.quantity_id = o.occurrence_id)
    AND CASE kind WHEN 'tender-group' THEN a.tender_id IN (SELECT level_id FROM grp) WHEN 'room-with-moved' THEN o.room_id = item_id
      ELSE false END $$;
-- The offered articles as the room's purchase summary reads them.
CREATE VIEW offered_article_limited AS SELECT * FROM offered_article;
-- The integrity rules (IntegrityRuleListWindow, RuleObject, RuleRunWindow; sql22a). A field's name in the rule list: its group's,
-- element's and own labels joined with ' - ' (as FieldCache.FieldGroupName); the values of articles (ArticleFieldData).
CREATE OR REPLACE FUNCTION get_rfp_field_name(p_flag text, p_group text, p_element text, p_field text) RETURNS text LANGUAGE sql STABLE AS $$
  SELECT concat_ws(' - ', nullif(g.group_label, ''), nullif(e.group_element_label, ''), nullif(f.field_label, ''))
    FROM rfp_field f JOIN rfp_group_element e USING (flag_no, group_no, group_element_no) JOIN rfp_group g USING (flag_no, group_no)
   WHERE f.flag_no = p_flag AND f.group_no = p_group AND f.group_element_no = p_element AND f.field_no = p_field $$;
CREATE OR REPLACE FUNCTION get_article_field_name(p_flag text, p_group text, p_element text, p_field text) RETURNS text LANGUAGE sql STABLE AS $$
  SELECT concat_ws(' - ', nullif(g.group_label, ''), nullif(e.group_element_label, ''), nullif(f.field_label, ''))
    FROM article_field f JOIN article_group_element e USING (flag_no, group_no, group_element_no) JOIN article_group g USING (flag_no, group_no)
   WHERE f.flag_no = p_flag AND f.group_no = p_group AND f.group_element_no = p_element AND f.field_no = p_field $$;
CREATE TABLE IF NOT EXISTS article_data (article_id integer NOT NULL REFERENCES article ON DELETE CASCADE, flag_no text NOT NULL, group_no text NOT NULL,
  group_element_no text NOT NULL, field_no text NOT NULL, text_data text, numeric_data numeric, logical_data boolean, html_data text,
  inherited_from integer, PRIMARY KEY (article_id, flag_no, group_no, group_element_no, field_no));
-- A field's value as a number for the rules: a number itself, yes 1 and no 0, a choice its text when that is a number,
-- else its place among the field's choices (1 the first).
CREATE OR REPLACE FUNCTION rule_field_value(p_type text, p_text text, p_numeric numeric, p_logical boolean, p_choices text[])
RETURNS numeric LANGUAGE sql IMMUTABLE AS $$
  SELECT CASE WHEN p_type IN ('N', 'd') THEN p_numeric WHEN p_type = 'l' THEN p_logical::integer
    WHEN p_text ~ '^\s*-?[0-9]+([.,][0-9]+)?\s*$' THEN replace(trim(p_text), ',', '.')::numeric
    ELSE array_position(p_choices, p_text) END $$;
CREATE OR REPLACE FUNCTION rule_holds(p_left numeric, p_operator text, p_right numeric) RETURNS boolean LANGUAGE sql IMMUTABLE AS $$
  SELECT CASE p_operator WHEN '=' THEN p_left = p_right WHEN '<>' THEN p_left <> p_right WHEN '<' THEN p_left < p_right
    WHEN '<=' THEN p_left <= p_right WHEN '>' THEN p_left > p_right WHEN '>=' THEN p_left >= p_right END $$;
-- The breaches of a rule in the given rooms that are not deleted: one row a room and article (article_id null: the room
-- as a whole). A room's requirement is its data-sheet value (get_rfp2), its articles its occurrences with their
-- article_data values. Checked as written (p_reverse not true: under-programmed) or in reverse (over-programmed):
-- - count down: the room when fewer (reverse: more) of its articles, by quantity, have the article field (above 0: yes,
--   or a choice made) than its requirement;
-- - else a yes/no requirement: the room with yes and no such article (reverse: each such article in a room without yes);
-- - else each article whose value v does not stand to the requirement r as the operator says, v op r (reverse: r op v).
CREATE OR REPLACE FUNCTION check_rule_in_rooms(p_rule integer, p_reverse boolean, p_rooms integer[])
RETURNS TABLE (room_id integer, article_id integer, rule_id integer, severity integer) LANGUAGE sql STABLE AS $$
  WITH c AS (SELECT c.*, rf.type AS rfp_type, rf.data_enum AS rfp_choices, af.type AS article_type, af.data_enum AS article_choices,
                    coalesce(p_reverse, false) AS reverse
               FROM rfp_article_constraint c
               JOIN rfp_field rf ON (rf.flag_no, rf.group_no, rf.group_element_no, rf.field_no) = (c.rfp_flag_no, c.rfp_group_no, c.rfp_group_element_no, c.rfp_field_no)
               JOIN article_field af ON (af.flag_no, af.group_no, af.group_element_no, af.field_no) = (c.article_flag_no, c.article_group_no, c.article_group_element_no, c.article_field_no)
              WHERE c.id = p_rule),
  req AS (SELECT r.id AS room_id, (SELECT rule_field_value(c.rfp_type, d.text_data, d.numeric_data, d.logical_data, c.rfp_choices) FROM get_rfp2(r.id) d
                  WHERE (d.flag_no, d.group_no, d.group_element_no, d.field_no) = (c.rfp_flag_no, c.rfp_group_no, c.rfp_group_element_no, c.rfp_field_no)) AS value
            FROM room r, c WHERE r.id = ANY (p_rooms) AND NOT r.deleted),
  art AS (SELECT o.room_id, o.article_id, sum(o.quantity) AS quantity,
                 rule_field_value(c.article_type, d.text_data, d.numeric_data, d.logical_data, c.article_choices) AS value
            FROM occurrence o CROSS JOIN c LEFT JOIN article_data d ON d.article_id = o.article_id AND (d.flag_no, d.group_no, d.group_element_no, d.field_no)
                 = (c.article_flag_no, c.article_group_no, c.article_group_element_no, c.article_field_no)
           WHERE o.room_id IN (SELECT room_id FROM req) GROUP BY 1, 2, 4),
  n AS (SELECT q.room_id, q.value, coalesce((SELECT sum(a.quantity) FROM art a WHERE a.room_id = q.room_id AND a.value > 0), 0) AS count FROM req q)
  SELECT n.room_id, NULL::integer, c.id, c.severity FROM c, n
   WHERE c.count_down AND CASE WHEN c.reverse THEN n.count > n.value ELSE n.count < n.value END
     OR NOT c.count_down AND c.rfp_type = 'l' AND NOT c.reverse AND n.value = 1 AND n.count = 0
  UNION ALL
  SELECT a.room_id, a.article_id, c.id, c.severity FROM c, req q JOIN art a USING (room_id)
   WHERE NOT c.count_down AND (c.rfp_type = 'l' AND c.reverse AND coalesce(q.value, 0) = 0 AND a.value > 0
     OR c.rfp_type <> 'l' AND NOT CASE WHEN c.reverse THEN rule_holds(q.value, c.operator, a.value) ELSE rule_holds(a.value, c.operator, q.value) END)
$$;
-- The breaches of a rule in the rooms of a level and the levels below it (RuleRunWindow.CheckProject runs it on each top
-- level of the project), and of every rule, as written, in one room (RuleRunWindow.CheckRoom).
CREATE OR REPLACE FUNCTION check_rule_in_level(p_level integer, p_rule integer, p_reverse boolean)
RETURNS TABLE (room_id integer, article_id integer, rule_id integer, severity integer) LANGUAGE sql STABLE AS $$
  SELECT * FROM check_rule_in_rooms(p_rule, p_reverse, ARRAY(SELECT id FROM room WHERE level = p_level
    OR level IN (SELECT child_id FROM room_function_structure_tree_helper WHERE parent_id = p_level))) $$;
CREATE OR REPLACE FUNCTION check_rules_in_room2(p_room integer)
RETURNS TABLE (room_id integer, article_id integer, rule_id integer, severity integer) LANGUAGE sql STABLE AS $$
  SELECT x.* FROM rfp_article_constraint c, check_rule_in_rooms(c.id, false, ARRAY[p_room]) x $$;
-- The value of one data-sheet field of each room of a project, as the room shows it (get_rfp2): the room search's join for a
-- data-sheet condition (RFPSearchAttribute, sql22a).
CREATE OR REPLACE FUNCTION get_all_rfp_data_in_project(p_flag text, p_group text, p_element text, p_field text, p_project text)
RETURNS TABLE (room integer, text_data text, numeric_data numeric, logical_data boolean, html_data text) LANGUAGE sql STABLE AS $$
  SELECT r.id, d.text_data, d.numeric_data, d.logical_data, d.html_data
    FROM room r JOIN room_function_structure f ON f.id = r.level AND f.project_id = p_project CROSS JOIN LATERAL get_rfp2(r.id) d
   WHERE (d.flag_no, d.group_no, d.group_element_no, d.field_no) = (p_flag, p_group, p_element, p_field) $$;
-- The room occurrences a tender may still take (Tender.OccurrencesToPurchase: TenderAOWin's choose-occurrences dialog,
-- whose rows go on to move_to_tender): those, in not deleted rooms of the tender's project, of the articles of the
-- tender's group and its subgroups whose priority the tender takes as quantity (tender_priority type 'Q') or as option
-- ('O'); what is left of each, its planned quantity less its existing equipment and less what tenders took of it already
-- (quantity and option), goes into the column of that type. quantity_id is the room's occurrence.
CREATE FUNCTION get_occurrences_to_purchase(integer) RETURNS TABLE (quantity_id integer, article_id integer, room_id integer,
  quantity numeric, quantity_option numeric, owner text) LANGUAGE sql STABLE AS $$
  WITH RECURSIVE grp(level_id) AS (SELECT tender_structure_id FROM tender WHERE tender_id = $1
    UNION ALL SELECT s.level_id FROM article_tender_structure s JOIN grp ON s.parent = grp.level_id),
  rest AS (
    SELECT o.occurrence_id, o.article_id, o.room_id, o.owner, tp.type, o.quantity - o.existing_quantity
      - coalesce((SELECT sum(coalesce(toc.quantity, 0) + coalesce(toc.quantity_option, 0)) FROM purchase_occurrence po
          JOIN tender_occurrence toc ON toc.occurrence_id = po.occurrence_id WHERE po.quantity_id = o.occurrence_id), 0) AS left_over
    FROM tender t JOIN tender_priority tp ON tp.tender_id = t.tender_id AND tp.type IN ('Q', 'O')
      JOIN occurrence o ON o.priority = tp.priority
      JOIN article a ON a.article_id = o.article_id AND a.tender_id IN (SELECT level_id FROM grp)
      JOIN room r ON r.id = o.room_id AND NOT r.deleted
      JOIN room_function_structure l ON l.id = r.level AND l.project_id = t.project_id
    WHERE t.tender_id = $1)
  SELECT occurrence_id, article_id, room_id, CASE type WHEN 'Q' THEN left_over ELSE 0 END, CASE type WHEN 'O' THEN left_over ELSE 0 END, owner
  FROM rest WHERE left_over > 0 $$;
-- The change log of purchase occurrences (the log window of PurchaseOccurrenceInRoomWindow, LogRecordManagerSimplePurchaseOccurrence).
CREATE TABLE IF NOT EXISTS purchase_occurrence_log (id serial PRIMARY KEY, time timestamp NOT NULL DEFAULT now(), username text DEFAULT current_user,
  action text, field text, old_value text, new_value text, note text, change_list integer, occurrence_id integer);
-- The change logs of the legacy items that the log window reads (LogViewWindowItem, LogRecordManagerSimple*): the database
-- logs each column that an update of an item's row changes (not the row's own last change) into the item's log table, its
-- values as text, under the item's key (the trigger's arguments: the log table, its key columns and the row's columns that
-- fill them); a purchase occurrence's rows are its stage's too.
CREATE OR REPLACE FUNCTION log_item_change() RETURNS trigger LANGUAGE plpgsql AS $$
DECLARE o jsonb := to_jsonb(OLD); n jsonb := to_jsonb(NEW); f text;
BEGIN
  FOR f IN SELECT key FROM jsonb_each(n) WHERE key NOT IN ('last_changed', 'last_changed_by') AND o -> key IS DISTINCT FROM n -> key LOOP
    EXECUTE format('INSERT INTO %I (action, field, old_value, new_value, %s) SELECT $1, $2, $3, $4, %s FROM (SELECT ($5).*) r', TG_ARGV[0], TG_ARGV[1], TG_ARGV[2])
      USING TG_OP, f, o ->> f, n ->> f, NEW;
  END LOOP;
  RETURN NULL;
END $$;
CREATE OR REPLACE TRIGGER log_tender_order AFTER UPDATE ON tender_order
  FOR EACH ROW EXECUTE FUNCTION log_item_change('tender_order_log', 'tender_id, agreement_id, order_id', 'tender_id, agreement_id, order_id');
CREATE OR REPLACE TRIGGER log_tdb_system AFTER UPDATE ON tdb_system FOR EACH ROW EXECUTE FUNCTION log_item_change('tdb_system_log', 'system_id', 'id');
CREATE OR REPLACE TRIGGER log_tdb_component AFTER UPDATE ON tdb_component FOR EACH ROW EXECUTE FUNCTION log_item_change('tdb_component_log', 'component_id', 'id');
CREATE OR REPLACE TRIGGER log_tdb_standard_component AFTER UPDATE ON tdb_standard_component
  FOR EACH ROW EXECUTE FUNCTION log_item_change('tdb_standard_component_log', 'standard_component_id', 'id');
CREATE OR REPLACE TRIGGER log_tdb_maintenance AFTER UPDATE ON tdb_maintenance FOR EACH ROW EXECUTE FUNCTION log_item_change('tdb_maintenance_log', 'maintenance_id', 'id');
CREATE OR REPLACE TRIGGER log_purchase_occurrence AFTER UPDATE ON purchase_occurrence
  FOR EACH ROW EXECUTE FUNCTION log_item_change('purchase_occurrence_log', 'occurrence_id', 'occurrence_id');
CREATE OR REPLACE TRIGGER log_tender_occurrence AFTER UPDATE ON tender_occurrence
  FOR EACH ROW EXECUTE FUNCTION log_item_change('purchase_occurrence_log', 'occurrence_id', 'occurrence_id');
CREATE OR REPLACE TRIGGER log_agreement_occurrence AFTER UPDATE ON agreement_occurrence
  FOR EACH ROW EXECUTE FUNCTION log_item_change('purchase_occurrence_log', 'occurrence_id', 'occurrence_id');
CREATE OR REPLACE TRIGGER log_order_occurrence AFTER UPDATE ON order_occurrence
  FOR EACH ROW EXECUTE FUNCTION log_item_change('purchase_occurrence_log', 'occurrence_id', 'occurrence_id');
CREATE OR REPLACE TRIGGER log_addition_order_occurrence AFTER UPDATE ON addition_order_occurrence
  FOR EACH ROW EXECUTE FUNCTION log_item_change('purchase_occurrence_log', 'occurrence_id', 'occurrence_id');
-- The item individuals of purchase occurrences (ArticleIndividual; OfferedArticle.Individuals, its order and addition-order
-- occurrences count the received ones). The legacy names of the room and room-template occurrences the purchase queries join
-- by a purchase occurrence's quantity_id (OfferedArticle.OrderOccurrences): the room occurrences (occurrence) and the
-- room templates' occurrences (standard_room_occurrence, of no equipment list kind).
CREATE TABLE IF NOT EXISTS article_individual (individual_id serial PRIMARY KEY, occurrence_id integer NOT NULL REFERENCES purchase_occurrence ON DELETE CASCADE,
  no text, note text, barcode text, alt_id text, owner text, serial_no text);
CREATE VIEW article_room_quantity AS SELECT occurrence_id AS quantity_id, room_id, article_id, quantity, existing_quantity, owner, priority,
  equipment_list_type_id FROM occurrence;
-- Rooms' and templates' occurrences take their ids from one sequence (StandardRoomArticleOccurrence.Save draws
-- article_room_quantity_seq, then writes through the view), as rooms and templates share room_id_seq.
CREATE SEQUENCE article_room_quantity_seq;
ALTER TABLE occurrence ALTER occurrence_id SET DEFAULT nextval('article_room_quantity_seq');
ALTER TABLE standard_room_occurrence ALTER id SET DEFAULT nextval('article_room_quantity_seq');
CREATE VIEW article_std_room_quantity AS SELECT id AS quantity_id, standard_room_id AS room_id, article_id, quantity, equipment_list_type_id,
  category_id, comment, owner, priority FROM standard_room_occurrence;
-- An order's DynGui values (OrderFieldData: the order tabs of the purchase view and the consignation view), one row a field.
CREATE TABLE IF NOT EXISTS order_data (tender_id integer NOT NULL, agreement_id integer NOT NULL, order_id integer NOT NULL,
  flag_no text NOT NULL, group_no text NOT NULL, group_element_no text NOT NULL, field_no text NOT NULL, text_data text,
  numeric_data numeric, logical_data boolean, html_data text,
  PRIMARY KEY (tender_id, agreement_id, order_id, flag_no, group_no, group_element_no, field_no));
-- When and by whom an order was made (Order.Load reads them whenever an order's tab window loads it) and last changed (Order.Save).
ALTER TABLE tender_order ADD COLUMN IF NOT EXISTS created timestamp DEFAULT now(), ADD COLUMN IF NOT EXISTS created_by text DEFAULT current_user,
  ADD COLUMN IF NOT EXISTS last_changed timestamp, ADD COLUMN IF NOT EXISTS last_changed_by text;
-- The DynGui values of tender groups, tenders, offers and agreements (TenderGroupFieldData, TenderFieldData, OfferFieldData,
-- DynamicAgreementFieldData: the dynamic tabs of their tab windows), one row a field, keyed as those classes key them.
CREATE TABLE IF NOT EXISTS tender_group_data (tender_group_id integer NOT NULL, flag_no text NOT NULL, group_no text NOT NULL,
  group_element_no text NOT NULL, field_no text NOT NULL, text_data text, numeric_data numeric, logical_data boolean, html_data text,
  PRIMARY KEY (tender_group_id, flag_no, group_no, group_element_no, field_no));
CREATE TABLE IF NOT EXISTS tender_data (tender_id integer NOT NULL, flag_no text NOT NULL, group_no text NOT NULL,
  group_element_no text NOT NULL, field_no text NOT NULL, text_data text, numeric_data numeric, logical_data boolean, html_data text,
  PRIMARY KEY (tender_id, flag_no, group_no, group_element_no, field_no));
CREATE TABLE IF NOT EXISTS offer_data (tender_id integer NOT NULL, supplier_id integer NOT NULL, flag_no text NOT NULL, group_no text NOT NULL,
  group_element_no text NOT NULL, field_no text NOT NULL, text_data text, numeric_data numeric, logical_data boolean, html_data text,
  PRIMARY KEY (tender_id, supplier_id, flag_no, group_no, group_element_no, field_no));
CREATE TABLE IF NOT EXISTS agreement_data (tender_id integer NOT NULL, agreement_id integer NOT NULL, flag_no text NOT NULL, group_no text NOT NULL,
  group_element_no text NOT NULL, field_no text NOT NULL, text_data text, numeric_data numeric, logical_data boolean, html_data text,
  PRIMARY KEY (tender_id, agreement_id, flag_no, group_no, group_element_no, field_no));
-- The articles bought in a tender group or a group below it (TenderGroup.Occurrences, the tender group's articles
-- page: articles_below_tender_group(group) AS t(article_id int4)).
CREATE OR REPLACE FUNCTION articles_below_tender_group(group_id integer) RETURNS SETOF record LANGUAGE sql STABLE AS $$
  WITH RECURSIVE grp(level_id) AS (SELECT group_id
    UNION ALL SELECT s.level_id FROM article_tender_structure s JOIN grp ON s.parent = grp.level_id)
  SELECT a.article_id FROM article a WHERE a.tender_id IN (SELECT level_id FROM grp) $$;
-- 008 IfcBaseIfcClasses
-- The IFC model store (Ifc.Base.IfcObjectStore): one table per IFC entity class, ifc_<entity>,
-- holding that class's own attributes and inheriting its supertype's table, so a query on a
-- supertype's table reads the rows of its subtypes too. Every row carries its instance id and its
-- entity name (type). A link to another instance, or to a list (aggregate), holds that id.
-- ifc_aggregate holds the members of lists: an instance id or a number, in order.
CREATE SEQUENCE ifc_id_seq;
CREATE TABLE ifc_instance (instanceid bigint NOT NULL DEFAULT nextval('ifc_id_seq'), type text NOT NULL);
CREATE TABLE ifc_aggregate (aggregateid bigint NOT NULL, position integer NOT NULL, memberid bigint, value double precision);
-- The model the tables hold (its name) and the IFC file it was loaded from (stubs/IfcLoader).
CREATE TABLE ifc_model (name text PRIMARY KEY, source_file text NOT NULL);
CREATE TABLE ifc_ifcroot ("globalid" text, "name" text, "description" text, "ownerhistory" bigint) INHERITS (ifc_instance);
CREATE TABLE ifc_ifcobjectdefinition ("hasassignments" bigint, "nests" bigint, "isnestedby" bigint, "hascontext" bigint, "isdecomposedby" bigint, "decomposes" bigint, "hasassociations" bigint) INHERITS (ifc_ifcroot);
CREATE TABLE ifc_ifcobject ("objecttype" text, "isdeclaredby" bigint, "declares" bigint, "istypedby" bigint, "isdefinedby" bigint) INHERITS (ifc_ifcobjectdefinition);
CREATE TABLE ifc_ifccontrol ("identification" text, "controls" bigint) INHERITS (ifc_ifcobject);
CREATE TABLE ifc_ifcactionrequest ("predefinedtype" text, "status" text, "longdescription" text) INHERITS (ifc_ifccontrol);
CREATE TABLE ifc_ifcactor ("theactor" bigint, "isactingupon" bigint) INHERITS (ifc_ifcobject);
CREATE TABLE ifc_ifcactorrole ("role" text, "userdefinedrole" text, "description" text, "hasexternalreference" bigint) INHERITS (ifc_instance);
CREATE TABLE ifc_ifcproduct ("objectplacement" bigint, "representation" bigint, "referencedby" bigint, "positionedrelativeto" bigint, "referencedinstructures" bigint) INHERITS (ifc_ifcobject);
CREATE TABLE ifc_ifcelement ("tag" text, "fillsvoids" bigint, "connectedto" bigint, "isinterferedbyelements" bigint, "interfereselements" bigint, "hasprojections" bigint, "hasopenings" bigint, "isconnectionrealization" bigint, "providesboundaries" bigint, "connectedfrom" bigint, "containedinstructure" bigint, "hascoverings" bigint, "hassurfacefeatures" bigint) INHERITS (ifc_ifcproduct);
CREATE TABLE ifc_ifcdistributionelement ("hasports" bigint) INHERITS (ifc_ifcelement);
CREATE TABLE ifc_ifcdistributioncontrolelement ("assignedtoflowelement" bigint) INHERITS (ifc_ifcdistributionelement);
CREATE TABLE ifc_ifcactuator ("predefinedtype" text) INHERITS (ifc_ifcdistributioncontrolelement);
CREATE TABLE ifc_ifctypeobject ("applicableoccurrence" text, "haspropertysets" bigint, "types" bigint) INHERITS (ifc_ifcobjectdefinition);
CREATE TABLE ifc_ifctypeproduct ("tag" text, "representationmaps" bigint, "referencedby" bigint) INHERITS (ifc_ifctypeobject);
CREATE TABLE ifc_ifcelementtype ("elementtype" text) INHERITS (ifc_ifctypeproduct);
CREATE TABLE ifc_ifcdistributionelementtype () INHERITS (ifc_ifcelementtype);
CREATE TABLE ifc_ifcdistributioncontrolelementtype () INHERITS (ifc_ifcdistributionelementtype);
CREATE TABLE ifc_ifcactuatortype ("predefinedtype" text) INHERITS (ifc_ifcdistributioncontrolelementtype);
CREATE TABLE ifc_ifcaddress ("purpose" text, "description" text, "userdefinedpurpose" text, "ofperson" bigint, "oforganization" bigint) INHERITS (ifc_instance);
CREATE TABLE ifc_ifcrepresentationitem ("layerassignment" bigint, "styledbyitem" bigint) INHERITS (ifc_instance);
CREATE TABLE ifc_ifcgeometricrepresentationitem () INHERITS (ifc_ifcrepresentationitem);
CREATE TABLE ifc_ifcsolidmodel () INHERITS (ifc_ifcgeometricrepresentationitem);
CREATE TABLE ifc_ifcmanifoldsolidbrep ("outer" bigint) INHERITS (ifc_ifcsolidmodel);
CREATE TABLE ifc_ifcadvancedbrep () INHERITS (ifc_ifcmanifoldsolidbrep);
CREATE TABLE ifc_ifcadvancedbrepwithvoids ("voids" bigint) INHERITS (ifc_ifcadvancedbrep);
CREATE TABLE ifc_ifctopologicalrepresentationitem () INHERITS (ifc_ifcrepresentationitem);
CREATE TABLE ifc_ifcface ("bounds" bigint, "hastexturemaps" bigint) INHERITS (ifc_ifctopologicalrepresentationitem);
CREATE TABLE ifc_ifcfacesurface ("samesense" boolean, "facesurface" bigint) INHERITS (ifc_ifcface);
CREATE TABLE ifc_ifcadvancedface () INHERITS (ifc_ifcfacesurface);
CREATE TABLE ifc_ifcdistributionflowelement ("hascontrolelements" bigint) INHERITS (ifc_ifcdistributionelement);
CREATE TABLE ifc_ifcflowterminal () INHERITS (ifc_ifcdistributionflowelement);
CREATE TABLE ifc_ifcairterminal ("predefinedtype" text) INHERITS (ifc_ifcflowterminal);
CREATE TABLE ifc_ifcflowcontroller () INHERITS (ifc_ifcdistributionflowelement);
CREATE TABLE ifc_ifcairterminalbox ("predefinedtype" text) INHERITS (ifc_ifcflowcontroller);
CREATE TABLE ifc_ifcdistributionflowelementtype () INHERITS (ifc_ifcdistributionelementtype);
CREATE TABLE ifc_ifcflowcontrollertype () INHERITS (ifc_ifcdistributionflowelementtype);
CREATE TABLE ifc_ifcairterminalboxtype ("predefinedtype" text) INHERITS (ifc_ifcflowcontrollertype);
CREATE TABLE ifc_ifcflowterminaltype () INHERITS (ifc_ifcdistributionflowelementtype);
CREATE TABLE ifc_ifcairterminaltype ("predefinedtype" text) INHERITS (ifc_ifcflowterminaltype);
CREATE TABLE ifc_ifcenergyconversiondevice () INHERITS (ifc_ifcdistributionflowelement);
CREATE TABLE ifc_ifcairtoairheatrecovery ("predefinedtype" text) INHERITS (ifc_ifcenergyconversiondevice);
CREATE TABLE ifc_ifcenergyconversiondevicetype () INHERITS (ifc_ifcdistributionflowelementtype);
CREATE TABLE ifc_ifcairtoairheatrecoverytype ("predefinedtype" text) INHERITS (ifc_ifcenergyconversiondevicetype);
CREATE TABLE ifc_ifcalarm ("predefinedtype" text) INHERITS (ifc_ifcdistributioncontrolelement);
CREATE TABLE ifc_ifcalarmtype ("predefinedtype" text) INHERITS (ifc_ifcdistributioncontrolelementtype);
CREATE TABLE ifc_ifcpositioningelement ("containedinstructure" bigint, "positions" bigint) INHERITS (ifc_ifcproduct);
CREATE TABLE ifc_ifclinearpositioningelement () INHERITS (ifc_ifcpositioningelement);
CREATE TABLE ifc_ifcalignment ("predefinedtype" text) INHERITS (ifc_ifclinearpositioningelement);
CREATE TABLE ifc_ifclinearelement () INHERITS (ifc_ifcproduct);
CREATE TABLE ifc_ifcalignmentcant ("railheaddistance" double precision) INHERITS (ifc_ifclinearelement);
CREATE TABLE ifc_ifcalignmentparametersegment ("starttag" text, "endtag" text) INHERITS (ifc_instance);
CREATE TABLE ifc_ifcalignmentcantsegment ("startdistalong" double precision, "horizontallength" double precision, "startcantleft" double precision, "endcantleft" double precision, "startcantright" double precision, "endcantright" double precision, "predefinedtype" text) INHERITS (ifc_ifcalignmentparametersegment);
CREATE TABLE ifc_ifcalignmenthorizontal () INHERITS (ifc_ifclinearelement);
CREATE TABLE ifc_ifcalignmenthorizontalsegment ("startdirection" double precision, "startradiusofcurvature" double precision, "endradiusofcurvature" double precision, "segmentlength" double precision, "gravitycenterlineheight" double precision, "predefinedtype" text, "startpoint" bigint) INHERITS (ifc_ifcalignmentparametersegment);
CREATE TABLE ifc_ifcalignmentsegment ("designparameters" bigint) INHERITS (ifc_ifclinearelement);
CREATE TABLE ifc_ifcalignmentvertical () INHERITS (ifc_ifclinearelement);
CREATE TABLE ifc_ifcalignmentverticalsegment ("startdistalong" double precision, "horizontallength" double precision, "startheight" double precision, "startgradient" double precision, "endgradient" double precision, "radiusofcurvature" double precision, "predefinedtype" text) INHERITS (ifc_ifcalignmentparametersegment);
CREATE TABLE ifc_ifcannotation ("predefinedtype" text, "containedinstructure" bigint) INHERITS (ifc_ifcproduct);
CREATE TABLE ifc_ifcannotationfillarea ("outerboundary" bigint, "innerboundaries" bigint) INHERITS (ifc_ifcgeometricrepresentationitem);
CREATE TABLE ifc_ifcapplication ("version" text, "applicationfullname" text, "applicationidentifier" text, "applicationdeveloper" bigint) INHERITS (ifc_instance);
CREATE TABLE ifc_ifcappliedvalue ("name" text, "description" text, "applicabledate" text, "fixeduntildate" text, "category" text, "condition" text, "arithmeticoperator" text, "appliedvalue" bigint, "unitbasis" bigint, "components" bigint, "hasexternalreference" bigint) INHERITS (ifc_instance);
CREATE TABLE ifc_ifcapproval ("identifier" text, "name" text, "description" text, "timeofapproval" text, "status" text, "level" text, "qualifier" text, "requestingapproval" bigint, "givingapproval" bigint, "hasexternalreferences" bigint, "approvedobjects" bigint, "approvedresources" bigint, "isrelatedwith" bigint, "relates" bigint) INHERITS (ifc_instance);
CREATE TABLE ifc_ifcresourcelevelrelationship ("name" text, "description" text) INHERITS (ifc_instance);
CREATE TABLE ifc_ifcapprovalrelationship ("relatingapproval" bigint, "relatedapprovals" bigint) INHERITS (ifc_ifcresourcelevelrelationship);
CREATE TABLE ifc_ifcprofiledef ("profiletype" text, "profilename" text, "hasexternalreference" bigint, "hasproperties" bigint) INHERITS (ifc_instance);
CREATE TABLE ifc_ifcarbitraryclosedprofiledef ("outercurve" bigint) INHERITS (ifc_ifcprofiledef);
CREATE TABLE ifc_ifcarbitraryopenprofiledef ("curve" bigint) INHERITS (ifc_ifcprofiledef);
CREATE TABLE ifc_ifcarbitraryprofiledefwithvoids ("innercurves" bigint) INHERITS (ifc_ifcarbitraryclosedprofiledef);
CREATE TABLE ifc_ifcgroup ("isgroupedby" bigint, "referencedinstructures" bigint) INHERITS (ifc_ifcobject);
CREATE TABLE ifc_ifcasset ("identification" text, "incorporationdate" text, "originalvalue" bigint, "currentvalue" bigint, "totalreplacementcost" bigint, "owner" bigint, "user" bigint, "responsibleperson" bigint, "depreciatedvalue" bigint) INHERITS (ifc_ifcgroup);
CREATE TABLE ifc_ifcparameterizedprofiledef ("position" bigint) INHERITS (ifc_ifcprofiledef);
CREATE TABLE ifc_ifcasymmetricishapeprofiledef ("bottomflangewidth" double precision, "overalldepth" double precision, "webthickness" double precision, "bottomflangethickness" double precision, "bottomflangefilletradius" double precision, "topflangewidth" double precision, "topflangethickness" double precision, "topflangefilletradius" double precision, "bottomflangeedgeradius" double precision, "bottomflangeslope" double precision, "topflangeedgeradius" double precision, "topflangeslope" double precision) INHERITS (ifc_ifcparameterizedprofiledef);
CREATE TABLE ifc_ifcaudiovisualappliance ("predefinedtype" text) INHERITS (ifc_ifcflowterminal);
CREATE TABLE ifc_ifcaudiovisualappliancetype ("predefinedtype" text) INHERITS (ifc_ifcflowterminaltype);
CREATE TABLE ifc_ifcplacement ("location" bigint) INHERITS (ifc_ifcgeometricrepresentationitem);
CREATE TABLE ifc_ifcaxis1placement ("axis" bigint) INHERITS (ifc_ifcplacement);
CREATE TABLE ifc_ifcaxis2placement2d ("refdirection" bigint) INHERITS (ifc_ifcplacement);
CREATE TABLE ifc_ifcaxis2placement3d ("axis" bigint, "refdirection" bigint) INHERITS (ifc_ifcplacement);
CREATE TABLE ifc_ifcaxis2placementlinear ("axis" bigint, "refdirection" bigint) INHERITS (ifc_ifcplacement);
CREATE TABLE ifc_ifcbuiltelement () INHERITS (ifc_ifcelement);
CREATE TABLE ifc_ifcbeam ("predefinedtype" text) INHERITS (ifc_ifcbuiltelement);
CREATE TABLE ifc_ifcbuiltelementtype () INHERITS (ifc_ifcelementtype);
CREATE TABLE ifc_ifcbeamtype ("predefinedtype" text) INHERITS (ifc_ifcbuiltelementtype);
CREATE TABLE ifc_ifcbearing ("predefinedtype" text) INHERITS (ifc_ifcbuiltelement);
CREATE TABLE ifc_ifcbearingtype ("predefinedtype" text) INHERITS (ifc_ifcbuiltelementtype);
CREATE TABLE ifc_ifcpresentationitem () INHERITS (ifc_instance);
CREATE TABLE ifc_ifcsurfacetexture ("repeats" boolean, "repeatt" boolean, "mode" text, "texturetransform" bigint, "parameter" bigint, "ismappedby" bigint, "usedinstyles" bigint) INHERITS (ifc_ifcpresentationitem);
CREATE TABLE ifc_ifcblobtexture ("rasterformat" text, "rastercode" oid) INHERITS (ifc_ifcsurfacetexture);
CREATE TABLE ifc_ifccsgprimitive3d ("position" bigint) INHERITS (ifc_ifcgeometricrepresentationitem);
CREATE TABLE ifc_ifcblock ("xlength" double precision, "ylength" double precision, "zlength" double precision) INHERITS (ifc_ifccsgprimitive3d);
CREATE TABLE ifc_ifcboiler ("predefinedtype" text) INHERITS (ifc_ifcenergyconversiondevice);
CREATE TABLE ifc_ifcboilertype ("predefinedtype" text) INHERITS (ifc_ifcenergyconversiondevicetype);
CREATE TABLE ifc_ifcbooleanresult ("operator" text, "firstoperand" bigint, "secondoperand" bigint) INHERITS (ifc_ifcgeometricrepresentationitem);
CREATE TABLE ifc_ifcbooleanclippingresult () INHERITS (ifc_ifcbooleanresult);
CREATE TABLE ifc_ifcgeotechnicalelement () INHERITS (ifc_ifcelement);
CREATE TABLE ifc_ifcgeotechnicalassembly () INHERITS (ifc_ifcgeotechnicalelement);
CREATE TABLE ifc_ifcborehole () INHERITS (ifc_ifcgeotechnicalassembly);
CREATE TABLE ifc_ifcboundarycondition ("name" text) INHERITS (ifc_instance);
CREATE TABLE ifc_ifccurve () INHERITS (ifc_ifcgeometricrepresentationitem);
CREATE TABLE ifc_ifcboundedcurve () INHERITS (ifc_ifccurve);
CREATE TABLE ifc_ifccompositecurve ("selfintersect" boolean, "segments" bigint) INHERITS (ifc_ifcboundedcurve);
CREATE TABLE ifc_ifccompositecurveonsurface () INHERITS (ifc_ifccompositecurve);
CREATE TABLE ifc_ifcboundarycurve () INHERITS (ifc_ifccompositecurveonsurface);
CREATE TABLE ifc_ifcboundaryedgecondition ("translationalstiffnessbylengthx" text, "translationalstiffnessbylengthy" text, "translationalstiffnessbylengthz" text, "rotationalstiffnessbylengthx" text, "rotationalstiffnessbylengthy" text, "rotationalstiffnessbylengthz" text) INHERITS (ifc_ifcboundarycondition);
CREATE TABLE ifc_ifcboundaryfacecondition ("translationalstiffnessbyareax" text, "translationalstiffnessbyareay" text, "translationalstiffnessbyareaz" text) INHERITS (ifc_ifcboundarycondition);
CREATE TABLE ifc_ifcboundarynodecondition ("translationalstiffnessx" text, "translationalstiffnessy" text, "translationalstiffnessz" text, "rotationalstiffnessx" text, "rotationalstiffnessy" text, "rotationalstiffnessz" text) INHERITS (ifc_ifcboundarycondition);
CREATE TABLE ifc_ifcboundarynodeconditionwarping ("warpingstiffness" text) INHERITS (ifc_ifcboundarynodecondition);
CREATE TABLE ifc_ifcsurface () INHERITS (ifc_ifcgeometricrepresentationitem);
CREATE TABLE ifc_ifcboundedsurface () INHERITS (ifc_ifcsurface);
CREATE TABLE ifc_ifcboundingbox ("xdim" double precision, "ydim" double precision, "zdim" double precision, "corner" bigint) INHERITS (ifc_ifcgeometricrepresentationitem);
CREATE TABLE ifc_ifchalfspacesolid ("agreementflag" boolean, "basesurface" bigint) INHERITS (ifc_ifcgeometricrepresentationitem);
CREATE TABLE ifc_ifcboxedhalfspace ("enclosure" bigint) INHERITS (ifc_ifchalfspacesolid);
CREATE TABLE ifc_ifcspatialelement ("longname" text, "containselements" bigint, "servicedbysystems" bigint, "referenceselements" bigint, "isinterferedbyelements" bigint, "interfereselements" bigint) INHERITS (ifc_ifcproduct);
CREATE TABLE ifc_ifcspatialstructureelement ("compositiontype" text) INHERITS (ifc_ifcspatialelement);
CREATE TABLE ifc_ifcfacility () INHERITS (ifc_ifcspatialstructureelement);
CREATE TABLE ifc_ifcbridge ("predefinedtype" text) INHERITS (ifc_ifcfacility);
CREATE TABLE ifc_ifcfacilitypart ("usagetype" text) INHERITS (ifc_ifcspatialstructureelement);
CREATE TABLE ifc_ifcbridgepart ("predefinedtype" text) INHERITS (ifc_ifcfacilitypart);
CREATE TABLE ifc_ifcbsplinecurve ("degree" integer, "curveform" text, "closedcurve" boolean, "selfintersect" boolean, "controlpointslist" bigint) INHERITS (ifc_ifcboundedcurve);
CREATE TABLE ifc_ifcbsplinecurvewithknots ("knotspec" text, "knotmultiplicities" bigint, "knots" bigint) INHERITS (ifc_ifcbsplinecurve);
CREATE TABLE ifc_ifcbsplinesurface ("udegree" integer, "vdegree" integer, "surfaceform" text, "uclosed" boolean, "vclosed" boolean, "selfintersect" boolean, "controlpointslist" bigint) INHERITS (ifc_ifcboundedsurface);
CREATE TABLE ifc_ifcbsplinesurfacewithknots ("knotspec" text, "umultiplicities" bigint, "vmultiplicities" bigint, "uknots" bigint, "vknots" bigint) INHERITS (ifc_ifcbsplinesurface);
CREATE TABLE ifc_ifcbuilding ("elevationofrefheight" double precision, "elevationofterrain" double precision, "buildingaddress" bigint) INHERITS (ifc_ifcfacility);
CREATE TABLE ifc_ifcelementcomponent () INHERITS (ifc_ifcelement);
CREATE TABLE ifc_ifcbuildingelementpart ("predefinedtype" text) INHERITS (ifc_ifcelementcomponent);
CREATE TABLE ifc_ifcelementcomponenttype () INHERITS (ifc_ifcelementtype);
CREATE TABLE ifc_ifcbuildingelementparttype ("predefinedtype" text) INHERITS (ifc_ifcelementcomponenttype);
CREATE TABLE ifc_ifcbuildingelementproxy ("predefinedtype" text) INHERITS (ifc_ifcbuiltelement);
CREATE TABLE ifc_ifcbuildingelementproxytype ("predefinedtype" text) INHERITS (ifc_ifcbuiltelementtype);
CREATE TABLE ifc_ifcbuildingstorey ("elevation" double precision) INHERITS (ifc_ifcspatialstructureelement);
CREATE TABLE ifc_ifcsystem ("servicesbuildings" bigint, "servicesfacilities" bigint) INHERITS (ifc_ifcgroup);
CREATE TABLE ifc_ifcbuildingsystem ("predefinedtype" text, "longname" text) INHERITS (ifc_ifcsystem);
CREATE TABLE ifc_ifcbuiltsystem ("predefinedtype" text, "longname" text) INHERITS (ifc_ifcsystem);
CREATE TABLE ifc_ifcburner ("predefinedtype" text) INHERITS (ifc_ifcenergyconversiondevice);
CREATE TABLE ifc_ifcburnertype ("predefinedtype" text) INHERITS (ifc_ifcenergyconversiondevicetype);
CREATE TABLE ifc_ifcflowfitting () INHERITS (ifc_ifcdistributionflowelement);
CREATE TABLE ifc_ifccablecarrierfitting ("predefinedtype" text) INHERITS (ifc_ifcflowfitting);
CREATE TABLE ifc_ifcflowfittingtype () INHERITS (ifc_ifcdistributionflowelementtype);
CREATE TABLE ifc_ifccablecarrierfittingtype ("predefinedtype" text) INHERITS (ifc_ifcflowfittingtype);
CREATE TABLE ifc_ifcflowsegment () INHERITS (ifc_ifcdistributionflowelement);
CREATE TABLE ifc_ifccablecarriersegment ("predefinedtype" text) INHERITS (ifc_ifcflowsegment);
CREATE TABLE ifc_ifcflowsegmenttype () INHERITS (ifc_ifcdistributionflowelementtype);
CREATE TABLE ifc_ifccablecarriersegmenttype ("predefinedtype" text) INHERITS (ifc_ifcflowsegmenttype);
CREATE TABLE ifc_ifccablefitting ("predefinedtype" text) INHERITS (ifc_ifcflowfitting);
CREATE TABLE ifc_ifccablefittingtype ("predefinedtype" text) INHERITS (ifc_ifcflowfittingtype);
CREATE TABLE ifc_ifccablesegment ("predefinedtype" text) INHERITS (ifc_ifcflowsegment);
CREATE TABLE ifc_ifccablesegmenttype ("predefinedtype" text) INHERITS (ifc_ifcflowsegmenttype);
CREATE TABLE ifc_ifcdeepfoundation () INHERITS (ifc_ifcbuiltelement);
CREATE TABLE ifc_ifccaissonfoundation ("predefinedtype" text) INHERITS (ifc_ifcdeepfoundation);
CREATE TABLE ifc_ifcdeepfoundationtype () INHERITS (ifc_ifcbuiltelementtype);
CREATE TABLE ifc_ifccaissonfoundationtype ("predefinedtype" text) INHERITS (ifc_ifcdeepfoundationtype);
CREATE TABLE ifc_ifcpoint () INHERITS (ifc_ifcgeometricrepresentationitem);
CREATE TABLE ifc_ifccartesianpoint ("coordinates" bigint) INHERITS (ifc_ifcpoint);
CREATE TABLE ifc_ifccartesianpointlist () INHERITS (ifc_ifcgeometricrepresentationitem);
CREATE TABLE ifc_ifccartesianpointlist2d ("coordlist" bigint, "taglist" bigint) INHERITS (ifc_ifccartesianpointlist);
CREATE TABLE ifc_ifccartesianpointlist3d ("coordlist" bigint, "taglist" bigint) INHERITS (ifc_ifccartesianpointlist);
CREATE TABLE ifc_ifccartesiantransformationoperator ("scale" double precision, "axis1" bigint, "axis2" bigint, "localorigin" bigint) INHERITS (ifc_ifcgeometricrepresentationitem);
CREATE TABLE ifc_ifccartesiantransformationoperator2d () INHERITS (ifc_ifccartesiantransformationoperator);
CREATE TABLE ifc_ifccartesiantransformationoperator2dnonuniform ("scale2" double precision) INHERITS (ifc_ifccartesiantransformationoperator2d);
CREATE TABLE ifc_ifccartesiantransformationoperator3d ("axis3" bigint) INHERITS (ifc_ifccartesiantransformationoperator);
CREATE TABLE ifc_ifccartesiantransformationoperator3dnonuniform ("scale2" double precision, "scale3" double precision) INHERITS (ifc_ifccartesiantransformationoperator3d);
CREATE TABLE ifc_ifccenterlineprofiledef ("thickness" double precision) INHERITS (ifc_ifcarbitraryopenprofiledef);
CREATE TABLE ifc_ifcchiller ("predefinedtype" text) INHERITS (ifc_ifcenergyconversiondevice);
CREATE TABLE ifc_ifcchillertype ("predefinedtype" text) INHERITS (ifc_ifcenergyconversiondevicetype);
CREATE TABLE ifc_ifcchimney ("predefinedtype" text) INHERITS (ifc_ifcbuiltelement);
CREATE TABLE ifc_ifcchimneytype ("predefinedtype" text) INHERITS (ifc_ifcbuiltelementtype);
CREATE TABLE ifc_ifcconic ("position" bigint) INHERITS (ifc_ifccurve);
CREATE TABLE ifc_ifccircle ("radius" double precision) INHERITS (ifc_ifcconic);
CREATE TABLE ifc_ifccircleprofiledef ("radius" double precision) INHERITS (ifc_ifcparameterizedprofiledef);
CREATE TABLE ifc_ifccirclehollowprofiledef ("wallthickness" double precision) INHERITS (ifc_ifccircleprofiledef);
CREATE TABLE ifc_ifccivilelement () INHERITS (ifc_ifcelement);
CREATE TABLE ifc_ifccivilelementtype () INHERITS (ifc_ifcelementtype);
CREATE TABLE ifc_ifcexternalinformation () INHERITS (ifc_instance);
CREATE TABLE ifc_ifcclassification ("source" text, "edition" text, "editiondate" text, "name" text, "description" text, "specification" text, "referencetokens" bigint, "classificationforobjects" bigint, "hasreferences" bigint) INHERITS (ifc_ifcexternalinformation);
CREATE TABLE ifc_ifcexternalreference ("location" text, "identification" text, "name" text, "externalreferenceforresources" bigint) INHERITS (ifc_instance);
CREATE TABLE ifc_ifcclassificationreference ("description" text, "sort" text, "referencedsource" bigint, "classificationrefforobjects" bigint, "hasreferences" bigint) INHERITS (ifc_ifcexternalreference);
CREATE TABLE ifc_ifcconnectedfaceset ("cfsfaces" bigint) INHERITS (ifc_ifctopologicalrepresentationitem);
CREATE TABLE ifc_ifcclosedshell () INHERITS (ifc_ifcconnectedfaceset);
CREATE TABLE ifc_ifcspiral ("position" bigint) INHERITS (ifc_ifccurve);
CREATE TABLE ifc_ifcclothoid ("clothoidconstant" double precision) INHERITS (ifc_ifcspiral);
CREATE TABLE ifc_ifccoil ("predefinedtype" text) INHERITS (ifc_ifcenergyconversiondevice);
CREATE TABLE ifc_ifccoiltype ("predefinedtype" text) INHERITS (ifc_ifcenergyconversiondevicetype);
CREATE TABLE ifc_ifccolourspecification ("name" text) INHERITS (ifc_ifcpresentationitem);
CREATE TABLE ifc_ifccolourrgb ("red" double precision, "green" double precision, "blue" double precision) INHERITS (ifc_ifccolourspecification);
CREATE TABLE ifc_ifccolourrgblist ("colourlist" bigint) INHERITS (ifc_ifcpresentationitem);
CREATE TABLE ifc_ifccolumn ("predefinedtype" text) INHERITS (ifc_ifcbuiltelement);
CREATE TABLE ifc_ifccolumntype ("predefinedtype" text) INHERITS (ifc_ifcbuiltelementtype);
CREATE TABLE ifc_ifccommunicationsappliance ("predefinedtype" text) INHERITS (ifc_ifcflowterminal);
CREATE TABLE ifc_ifccommunicationsappliancetype ("predefinedtype" text) INHERITS (ifc_ifcflowterminaltype);
CREATE TABLE ifc_ifcpropertyabstraction ("hasexternalreferences" bigint) INHERITS (ifc_instance);
CREATE TABLE ifc_ifcproperty ("name" text, "specification" text, "partofpset" bigint, "propertyfordependance" bigint, "propertydependson" bigint, "partofcomplex" bigint, "hasconstraints" bigint, "hasapprovals" bigint) INHERITS (ifc_ifcpropertyabstraction);
CREATE TABLE ifc_ifccomplexproperty ("usagename" text, "hasproperties" bigint) INHERITS (ifc_ifcproperty);
CREATE TABLE ifc_ifcpropertydefinition ("hascontext" bigint, "hasassociations" bigint) INHERITS (ifc_ifcroot);
CREATE TABLE ifc_ifcpropertytemplatedefinition () INHERITS (ifc_ifcpropertydefinition);
CREATE TABLE ifc_ifcpropertytemplate ("partofcomplextemplate" bigint, "partofpsettemplate" bigint) INHERITS (ifc_ifcpropertytemplatedefinition);
CREATE TABLE ifc_ifccomplexpropertytemplate ("usagename" text, "templatetype" text, "haspropertytemplates" bigint) INHERITS (ifc_ifcpropertytemplate);
CREATE TABLE ifc_ifcsegment ("transition" text, "usingcurves" bigint) INHERITS (ifc_ifcgeometricrepresentationitem);
CREATE TABLE ifc_ifccompositecurvesegment ("samesense" boolean, "parentcurve" bigint) INHERITS (ifc_ifcsegment);
CREATE TABLE ifc_ifccompositeprofiledef ("label" text, "profiles" bigint) INHERITS (ifc_ifcprofiledef);
CREATE TABLE ifc_ifcflowmovingdevice () INHERITS (ifc_ifcdistributionflowelement);
CREATE TABLE ifc_ifccompressor ("predefinedtype" text) INHERITS (ifc_ifcflowmovingdevice);
CREATE TABLE ifc_ifcflowmovingdevicetype () INHERITS (ifc_ifcdistributionflowelementtype);
CREATE TABLE ifc_ifccompressortype ("predefinedtype" text) INHERITS (ifc_ifcflowmovingdevicetype);
CREATE TABLE ifc_ifccondenser ("predefinedtype" text) INHERITS (ifc_ifcenergyconversiondevice);
CREATE TABLE ifc_ifccondensertype ("predefinedtype" text) INHERITS (ifc_ifcenergyconversiondevicetype);
CREATE TABLE ifc_ifcconnectiongeometry () INHERITS (ifc_instance);
CREATE TABLE ifc_ifcconnectioncurvegeometry ("curveonrelatingelement" bigint, "curveonrelatedelement" bigint) INHERITS (ifc_ifcconnectiongeometry);
CREATE TABLE ifc_ifcconnectionpointgeometry ("pointonrelatingelement" bigint, "pointonrelatedelement" bigint) INHERITS (ifc_ifcconnectiongeometry);
CREATE TABLE ifc_ifcconnectionpointeccentricity ("eccentricityinx" double precision, "eccentricityiny" double precision, "eccentricityinz" double precision) INHERITS (ifc_ifcconnectionpointgeometry);
CREATE TABLE ifc_ifcconnectionsurfacegeometry ("surfaceonrelatingelement" bigint, "surfaceonrelatedelement" bigint) INHERITS (ifc_ifcconnectiongeometry);
CREATE TABLE ifc_ifcconnectionvolumegeometry ("volumeonrelatingelement" bigint, "volumeonrelatedelement" bigint) INHERITS (ifc_ifcconnectiongeometry);
CREATE TABLE ifc_ifcconstraint ("name" text, "description" text, "constraintgrade" text, "constraintsource" text, "creationtime" text, "userdefinedgrade" text, "creatingactor" bigint, "hasexternalreferences" bigint, "propertiesforconstraint" bigint) INHERITS (ifc_instance);
CREATE TABLE ifc_ifcresource ("identification" text, "longdescription" text, "resourceof" bigint) INHERITS (ifc_ifcobject);
CREATE TABLE ifc_ifcconstructionresource ("usage" bigint, "basecosts" bigint, "basequantity" bigint) INHERITS (ifc_ifcresource);
CREATE TABLE ifc_ifcconstructionequipmentresource ("predefinedtype" text) INHERITS (ifc_ifcconstructionresource);
CREATE TABLE ifc_ifctyperesource ("identification" text, "longdescription" text, "resourcetype" text, "resourceof" bigint) INHERITS (ifc_ifctypeobject);
CREATE TABLE ifc_ifcconstructionresourcetype ("basecosts" bigint, "basequantity" bigint) INHERITS (ifc_ifctyperesource);
CREATE TABLE ifc_ifcconstructionequipmentresourcetype ("predefinedtype" text) INHERITS (ifc_ifcconstructionresourcetype);
CREATE TABLE ifc_ifcconstructionmaterialresource ("predefinedtype" text) INHERITS (ifc_ifcconstructionresource);
CREATE TABLE ifc_ifcconstructionmaterialresourcetype ("predefinedtype" text) INHERITS (ifc_ifcconstructionresourcetype);
CREATE TABLE ifc_ifcconstructionproductresource ("predefinedtype" text) INHERITS (ifc_ifcconstructionresource);
CREATE TABLE ifc_ifcconstructionproductresourcetype ("predefinedtype" text) INHERITS (ifc_ifcconstructionresourcetype);
CREATE TABLE ifc_ifccontext ("objecttype" text, "longname" text, "phase" text, "representationcontexts" bigint, "unitsincontext" bigint, "isdefinedby" bigint, "declares" bigint) INHERITS (ifc_ifcobjectdefinition);
CREATE TABLE ifc_ifcnamedunit ("unittype" text, "dimensions" bigint) INHERITS (ifc_instance);
CREATE TABLE ifc_ifccontextdependentunit ("name" text, "hasexternalreference" bigint) INHERITS (ifc_ifcnamedunit);
CREATE TABLE ifc_ifccontroller ("predefinedtype" text) INHERITS (ifc_ifcdistributioncontrolelement);
CREATE TABLE ifc_ifccontrollertype ("predefinedtype" text) INHERITS (ifc_ifcdistributioncontrolelementtype);
CREATE TABLE ifc_ifcconversionbasedunit ("name" text, "conversionfactor" bigint, "hasexternalreference" bigint) INHERITS (ifc_ifcnamedunit);
CREATE TABLE ifc_ifcconversionbasedunitwithoffset ("conversionoffset" double precision) INHERITS (ifc_ifcconversionbasedunit);
CREATE TABLE ifc_ifcconveyorsegment ("predefinedtype" text) INHERITS (ifc_ifcflowsegment);
CREATE TABLE ifc_ifcconveyorsegmenttype ("predefinedtype" text) INHERITS (ifc_ifcflowsegmenttype);
CREATE TABLE ifc_ifccooledbeam ("predefinedtype" text) INHERITS (ifc_ifcenergyconversiondevice);
CREATE TABLE ifc_ifccooledbeamtype ("predefinedtype" text) INHERITS (ifc_ifcenergyconversiondevicetype);
CREATE TABLE ifc_ifccoolingtower ("predefinedtype" text) INHERITS (ifc_ifcenergyconversiondevice);
CREATE TABLE ifc_ifccoolingtowertype ("predefinedtype" text) INHERITS (ifc_ifcenergyconversiondevicetype);
CREATE TABLE ifc_ifccoordinateoperation ("sourcecrs" bigint, "targetcrs" bigint) INHERITS (ifc_instance);
CREATE TABLE ifc_ifccoordinatereferencesystem ("name" text, "description" text, "geodeticdatum" text, "hascoordinateoperation" bigint, "wellknowntext" bigint) INHERITS (ifc_instance);
CREATE TABLE ifc_ifccosinespiral ("cosineterm" double precision, "constantterm" double precision) INHERITS (ifc_ifcspiral);
CREATE TABLE ifc_ifccostitem ("predefinedtype" text, "costvalues" bigint, "costquantities" bigint) INHERITS (ifc_ifccontrol);
CREATE TABLE ifc_ifccostschedule ("predefinedtype" text, "status" text, "submittedon" text, "updatedate" text) INHERITS (ifc_ifccontrol);
CREATE TABLE ifc_ifccostvalue () INHERITS (ifc_ifcappliedvalue);
CREATE TABLE ifc_ifccourse ("predefinedtype" text) INHERITS (ifc_ifcbuiltelement);
CREATE TABLE ifc_ifccoursetype ("predefinedtype" text) INHERITS (ifc_ifcbuiltelementtype);
CREATE TABLE ifc_ifccovering ("predefinedtype" text, "coversspaces" bigint, "coverselements" bigint) INHERITS (ifc_ifcbuiltelement);
CREATE TABLE ifc_ifccoveringtype ("predefinedtype" text) INHERITS (ifc_ifcbuiltelementtype);
CREATE TABLE ifc_ifccrewresource ("predefinedtype" text) INHERITS (ifc_ifcconstructionresource);
CREATE TABLE ifc_ifccrewresourcetype ("predefinedtype" text) INHERITS (ifc_ifcconstructionresourcetype);
CREATE TABLE ifc_ifccsgsolid ("treerootexpression" bigint) INHERITS (ifc_ifcsolidmodel);
CREATE TABLE ifc_ifccshapeprofiledef ("depth" double precision, "width" double precision, "wallthickness" double precision, "girth" double precision, "internalfilletradius" double precision) INHERITS (ifc_ifcparameterizedprofiledef);
CREATE TABLE ifc_ifccurrencyrelationship ("exchangerate" double precision, "ratedatetime" text, "relatingmonetaryunit" bigint, "relatedmonetaryunit" bigint, "ratesource" bigint) INHERITS (ifc_ifcresourcelevelrelationship);
CREATE TABLE ifc_ifccurtainwall ("predefinedtype" text) INHERITS (ifc_ifcbuiltelement);
CREATE TABLE ifc_ifccurtainwalltype ("predefinedtype" text) INHERITS (ifc_ifcbuiltelementtype);
CREATE TABLE ifc_ifccurveboundedplane ("basissurface" bigint, "outerboundary" bigint, "innerboundaries" bigint) INHERITS (ifc_ifcboundedsurface);
CREATE TABLE ifc_ifccurveboundedsurface ("implicitouter" boolean, "basissurface" bigint, "boundaries" bigint) INHERITS (ifc_ifcboundedsurface);
CREATE TABLE ifc_ifccurvesegment ("segmentstart" text, "segmentlength" text, "placement" bigint, "parentcurve" bigint) INHERITS (ifc_ifcsegment);
CREATE TABLE ifc_ifcpresentationstyle ("name" text) INHERITS (ifc_instance);
CREATE TABLE ifc_ifccurvestyle ("curvewidth" text, "modelordraughting" boolean, "curvefont" bigint, "curvecolour" bigint) INHERITS (ifc_ifcpresentationstyle);
CREATE TABLE ifc_ifccurvestylefont ("name" text, "patternlist" bigint) INHERITS (ifc_ifcpresentationitem);
CREATE TABLE ifc_ifccurvestylefontandscaling ("name" text, "curvefontscaling" double precision, "curvestylefont" bigint) INHERITS (ifc_ifcpresentationitem);
CREATE TABLE ifc_ifccurvestylefontpattern ("visiblesegmentlength" double precision, "invisiblesegmentlength" double precision) INHERITS (ifc_ifcpresentationitem);
CREATE TABLE ifc_ifcelementarysurface ("position" bigint) INHERITS (ifc_ifcsurface);
CREATE TABLE ifc_ifccylindricalsurface ("radius" double precision) INHERITS (ifc_ifcelementarysurface);
CREATE TABLE ifc_ifcdamper ("predefinedtype" text) INHERITS (ifc_ifcflowcontroller);
CREATE TABLE ifc_ifcdampertype ("predefinedtype" text) INHERITS (ifc_ifcflowcontrollertype);
CREATE TABLE ifc_ifcderivedprofiledef ("label" text, "parentprofile" bigint, "operator" bigint) INHERITS (ifc_ifcprofiledef);
CREATE TABLE ifc_ifcderivedunit ("unittype" text, "userdefinedtype" text, "name" text, "elements" bigint) INHERITS (ifc_instance);
CREATE TABLE ifc_ifcderivedunitelement ("exponent" integer, "unit" bigint) INHERITS (ifc_instance);
CREATE TABLE ifc_ifcdimensionalexponents ("lengthexponent" integer, "massexponent" integer, "timeexponent" integer, "electriccurrentexponent" integer, "thermodynamictemperatureexponent" integer, "amountofsubstanceexponent" integer, "luminousintensityexponent" integer) INHERITS (ifc_instance);
CREATE TABLE ifc_ifcdirection ("directionratios" bigint) INHERITS (ifc_ifcgeometricrepresentationitem);
CREATE TABLE ifc_ifcsweptareasolid ("sweptarea" bigint, "position" bigint) INHERITS (ifc_ifcsolidmodel);
CREATE TABLE ifc_ifcdirectrixcurvesweptareasolid ("startparam" text, "endparam" text, "directrix" bigint) INHERITS (ifc_ifcsweptareasolid);
CREATE TABLE ifc_ifcfixedreferencesweptareasolid ("fixedreference" bigint) INHERITS (ifc_ifcdirectrixcurvesweptareasolid);
CREATE TABLE ifc_ifcdirectrixderivedreferencesweptareasolid () INHERITS (ifc_ifcfixedreferencesweptareasolid);
CREATE TABLE ifc_ifcdiscreteaccessory ("predefinedtype" text) INHERITS (ifc_ifcelementcomponent);
CREATE TABLE ifc_ifcdiscreteaccessorytype ("predefinedtype" text) INHERITS (ifc_ifcelementcomponenttype);
CREATE TABLE ifc_ifcdistributionboard ("predefinedtype" text) INHERITS (ifc_ifcflowcontroller);
CREATE TABLE ifc_ifcdistributionboardtype ("predefinedtype" text) INHERITS (ifc_ifcflowcontrollertype);
CREATE TABLE ifc_ifcdistributionchamberelement ("predefinedtype" text) INHERITS (ifc_ifcdistributionflowelement);
CREATE TABLE ifc_ifcdistributionchamberelementtype ("predefinedtype" text) INHERITS (ifc_ifcdistributionflowelementtype);
CREATE TABLE ifc_ifcdistributionsystem ("longname" text, "predefinedtype" text) INHERITS (ifc_ifcsystem);
CREATE TABLE ifc_ifcdistributioncircuit () INHERITS (ifc_ifcdistributionsystem);
CREATE TABLE ifc_ifcport ("containedin" bigint, "connectedfrom" bigint, "connectedto" bigint) INHERITS (ifc_ifcproduct);
CREATE TABLE ifc_ifcdistributionport ("flowdirection" text, "predefinedtype" text, "systemtype" text) INHERITS (ifc_ifcport);
CREATE TABLE ifc_ifcdocumentinformation ("identification" text, "name" text, "description" text, "location" text, "purpose" text, "intendeduse" text, "scope" text, "revision" text, "creationtime" text, "lastrevisiontime" text, "electronicformat" text, "validfrom" text, "validuntil" text, "confidentiality" text, "status" text, "documentowner" bigint, "editors" bigint, "documentinfoforobjects" bigint, "hasdocumentreferences" bigint, "ispointedto" bigint, "ispointer" bigint) INHERITS (ifc_ifcexternalinformation);
CREATE TABLE ifc_ifcdocumentinformationrelationship ("relationshiptype" text, "relatingdocument" bigint, "relateddocuments" bigint) INHERITS (ifc_ifcresourcelevelrelationship);
CREATE TABLE ifc_ifcdocumentreference ("description" text, "referenceddocument" bigint, "documentrefforobjects" bigint) INHERITS (ifc_ifcexternalreference);
CREATE TABLE ifc_ifcdoor ("overallheight" double precision, "overallwidth" double precision, "predefinedtype" text, "operationtype" text, "userdefinedoperationtype" text) INHERITS (ifc_ifcbuiltelement);
CREATE TABLE ifc_ifcpropertysetdefinition ("definestype" bigint, "isdefinedby" bigint, "definesoccurrence" bigint) INHERITS (ifc_ifcpropertydefinition);
CREATE TABLE ifc_ifcpredefinedpropertyset () INHERITS (ifc_ifcpropertysetdefinition);
CREATE TABLE ifc_ifcdoorliningproperties ("liningdepth" double precision, "liningthickness" double precision, "thresholddepth" double precision, "thresholdthickness" double precision, "transomthickness" double precision, "transomoffset" double precision, "liningoffset" double precision, "thresholdoffset" double precision, "casingthickness" double precision, "casingdepth" double precision, "liningtopaneloffsetx" double precision, "liningtopaneloffsety" double precision, "shapeaspectstyle" bigint) INHERITS (ifc_ifcpredefinedpropertyset);
CREATE TABLE ifc_ifcdoorpanelproperties ("paneldepth" double precision, "paneloperation" text, "panelwidth" double precision, "panelposition" text, "shapeaspectstyle" bigint) INHERITS (ifc_ifcpredefinedpropertyset);
CREATE TABLE ifc_ifcdoortype ("predefinedtype" text, "operationtype" text, "parametertakesprecedence" boolean, "userdefinedoperationtype" text) INHERITS (ifc_ifcbuiltelementtype);
CREATE TABLE ifc_ifcpredefineditem ("name" text) INHERITS (ifc_ifcpresentationitem);
CREATE TABLE ifc_ifcpredefinedcolour () INHERITS (ifc_ifcpredefineditem);
CREATE TABLE ifc_ifcdraughtingpredefinedcolour () INHERITS (ifc_ifcpredefinedcolour);
CREATE TABLE ifc_ifcpredefinedcurvefont () INHERITS (ifc_ifcpredefineditem);
CREATE TABLE ifc_ifcdraughtingpredefinedcurvefont () INHERITS (ifc_ifcpredefinedcurvefont);
CREATE TABLE ifc_ifcductfitting ("predefinedtype" text) INHERITS (ifc_ifcflowfitting);
CREATE TABLE ifc_ifcductfittingtype ("predefinedtype" text) INHERITS (ifc_ifcflowfittingtype);
CREATE TABLE ifc_ifcductsegment ("predefinedtype" text) INHERITS (ifc_ifcflowsegment);
CREATE TABLE ifc_ifcductsegmenttype ("predefinedtype" text) INHERITS (ifc_ifcflowsegmenttype);
CREATE TABLE ifc_ifcflowtreatmentdevice () INHERITS (ifc_ifcdistributionflowelement);
CREATE TABLE ifc_ifcductsilencer ("predefinedtype" text) INHERITS (ifc_ifcflowtreatmentdevice);
CREATE TABLE ifc_ifcflowtreatmentdevicetype () INHERITS (ifc_ifcdistributionflowelementtype);
CREATE TABLE ifc_ifcductsilencertype ("predefinedtype" text) INHERITS (ifc_ifcflowtreatmentdevicetype);
CREATE TABLE ifc_ifcfeatureelement () INHERITS (ifc_ifcelement);
CREATE TABLE ifc_ifcfeatureelementsubtraction ("voidselements" bigint) INHERITS (ifc_ifcfeatureelement);
CREATE TABLE ifc_ifcearthworkscut ("predefinedtype" text) INHERITS (ifc_ifcfeatureelementsubtraction);
CREATE TABLE ifc_ifcearthworkselement () INHERITS (ifc_ifcbuiltelement);
CREATE TABLE ifc_ifcearthworksfill ("predefinedtype" text) INHERITS (ifc_ifcearthworkselement);
CREATE TABLE ifc_ifcedge ("edgestart" bigint, "edgeend" bigint) INHERITS (ifc_ifctopologicalrepresentationitem);
CREATE TABLE ifc_ifcedgecurve ("samesense" boolean, "edgegeometry" bigint) INHERITS (ifc_ifcedge);
CREATE TABLE ifc_ifcloop () INHERITS (ifc_ifctopologicalrepresentationitem);
CREATE TABLE ifc_ifcedgeloop ("edgelist" bigint) INHERITS (ifc_ifcloop);
CREATE TABLE ifc_ifcelectricappliance ("predefinedtype" text) INHERITS (ifc_ifcflowterminal);
CREATE TABLE ifc_ifcelectricappliancetype ("predefinedtype" text) INHERITS (ifc_ifcflowterminaltype);
CREATE TABLE ifc_ifcelectricdistributionboard ("predefinedtype" text) INHERITS (ifc_ifcflowcontroller);
CREATE TABLE ifc_ifcelectricdistributionboardtype ("predefinedtype" text) INHERITS (ifc_ifcflowcontrollertype);
CREATE TABLE ifc_ifcflowstoragedevice () INHERITS (ifc_ifcdistributionflowelement);
CREATE TABLE ifc_ifcelectricflowstoragedevice ("predefinedtype" text) INHERITS (ifc_ifcflowstoragedevice);
CREATE TABLE ifc_ifcflowstoragedevicetype () INHERITS (ifc_ifcdistributionflowelementtype);
CREATE TABLE ifc_ifcelectricflowstoragedevicetype ("predefinedtype" text) INHERITS (ifc_ifcflowstoragedevicetype);
CREATE TABLE ifc_ifcelectricflowtreatmentdevice ("predefinedtype" text) INHERITS (ifc_ifcflowtreatmentdevice);
CREATE TABLE ifc_ifcelectricflowtreatmentdevicetype ("predefinedtype" text) INHERITS (ifc_ifcflowtreatmentdevicetype);
CREATE TABLE ifc_ifcelectricgenerator ("predefinedtype" text) INHERITS (ifc_ifcenergyconversiondevice);
CREATE TABLE ifc_ifcelectricgeneratortype ("predefinedtype" text) INHERITS (ifc_ifcenergyconversiondevicetype);
CREATE TABLE ifc_ifcelectricmotor ("predefinedtype" text) INHERITS (ifc_ifcenergyconversiondevice);
CREATE TABLE ifc_ifcelectricmotortype ("predefinedtype" text) INHERITS (ifc_ifcenergyconversiondevicetype);
CREATE TABLE ifc_ifcelectrictimecontrol ("predefinedtype" text) INHERITS (ifc_ifcflowcontroller);
CREATE TABLE ifc_ifcelectrictimecontroltype ("predefinedtype" text) INHERITS (ifc_ifcflowcontrollertype);
CREATE TABLE ifc_ifcelementassembly ("assemblyplace" text, "predefinedtype" text) INHERITS (ifc_ifcelement);
CREATE TABLE ifc_ifcelementassemblytype ("predefinedtype" text) INHERITS (ifc_ifcelementtype);
CREATE TABLE ifc_ifcquantityset () INHERITS (ifc_ifcpropertysetdefinition);
CREATE TABLE ifc_ifcelementquantity ("methodofmeasurement" text, "quantities" bigint) INHERITS (ifc_ifcquantityset);
CREATE TABLE ifc_ifcellipse ("semiaxis1" double precision, "semiaxis2" double precision) INHERITS (ifc_ifcconic);
CREATE TABLE ifc_ifcellipseprofiledef ("semiaxis1" double precision, "semiaxis2" double precision) INHERITS (ifc_ifcparameterizedprofiledef);
CREATE TABLE ifc_ifcengine ("predefinedtype" text) INHERITS (ifc_ifcenergyconversiondevice);
CREATE TABLE ifc_ifcenginetype ("predefinedtype" text) INHERITS (ifc_ifcenergyconversiondevicetype);
CREATE TABLE ifc_ifcevaporativecooler ("predefinedtype" text) INHERITS (ifc_ifcenergyconversiondevice);
CREATE TABLE ifc_ifcevaporativecoolertype ("predefinedtype" text) INHERITS (ifc_ifcenergyconversiondevicetype);
CREATE TABLE ifc_ifcevaporator ("predefinedtype" text) INHERITS (ifc_ifcenergyconversiondevice);
CREATE TABLE ifc_ifcevaporatortype ("predefinedtype" text) INHERITS (ifc_ifcenergyconversiondevicetype);
CREATE TABLE ifc_ifcprocess ("identification" text, "longdescription" text, "ispredecessorto" bigint, "issuccessorfrom" bigint, "operateson" bigint) INHERITS (ifc_ifcobject);
CREATE TABLE ifc_ifcevent ("predefinedtype" text, "eventtriggertype" text, "userdefinedeventtriggertype" text, "eventoccurencetime" bigint) INHERITS (ifc_ifcprocess);
CREATE TABLE ifc_ifcschedulingtime ("name" text, "dataorigin" text, "userdefineddataorigin" text) INHERITS (ifc_instance);
CREATE TABLE ifc_ifceventtime ("actualdate" text, "earlydate" text, "latedate" text, "scheduledate" text) INHERITS (ifc_ifcschedulingtime);
CREATE TABLE ifc_ifctypeprocess ("identification" text, "longdescription" text, "processtype" text, "operateson" bigint) INHERITS (ifc_ifctypeobject);
CREATE TABLE ifc_ifceventtype ("predefinedtype" text, "eventtriggertype" text, "userdefinedeventtriggertype" text) INHERITS (ifc_ifctypeprocess);
CREATE TABLE ifc_ifcextendedproperties ("name" text, "description" text, "properties" bigint) INHERITS (ifc_ifcpropertyabstraction);
CREATE TABLE ifc_ifcexternallydefinedhatchstyle () INHERITS (ifc_ifcexternalreference);
CREATE TABLE ifc_ifcexternallydefinedsurfacestyle () INHERITS (ifc_ifcexternalreference);
CREATE TABLE ifc_ifcexternallydefinedtextfont () INHERITS (ifc_ifcexternalreference);
CREATE TABLE ifc_ifcexternalreferencerelationship ("relatingreference" bigint, "relatedresourceobjects" bigint) INHERITS (ifc_ifcresourcelevelrelationship);
CREATE TABLE ifc_ifcexternalspatialstructureelement () INHERITS (ifc_ifcspatialelement);
CREATE TABLE ifc_ifcexternalspatialelement ("predefinedtype" text, "boundedby" bigint) INHERITS (ifc_ifcexternalspatialstructureelement);
CREATE TABLE ifc_ifcextrudedareasolid ("depth" double precision, "extrudeddirection" bigint) INHERITS (ifc_ifcsweptareasolid);
CREATE TABLE ifc_ifcextrudedareasolidtapered ("endsweptarea" bigint) INHERITS (ifc_ifcextrudedareasolid);
CREATE TABLE ifc_ifcfacebasedsurfacemodel ("fbsmfaces" bigint) INHERITS (ifc_ifcgeometricrepresentationitem);
CREATE TABLE ifc_ifcfacebound ("orientation" boolean, "bound" bigint) INHERITS (ifc_ifctopologicalrepresentationitem);
CREATE TABLE ifc_ifcfaceouterbound () INHERITS (ifc_ifcfacebound);
CREATE TABLE ifc_ifcfacetedbrep () INHERITS (ifc_ifcmanifoldsolidbrep);
CREATE TABLE ifc_ifcfacetedbrepwithvoids ("voids" bigint) INHERITS (ifc_ifcfacetedbrep);
CREATE TABLE ifc_ifcfacilitypartcommon ("predefinedtype" text) INHERITS (ifc_ifcfacilitypart);
CREATE TABLE ifc_ifcstructuralconnectioncondition ("name" text) INHERITS (ifc_instance);
CREATE TABLE ifc_ifcfailureconnectioncondition ("tensionfailurex" double precision, "tensionfailurey" double precision, "tensionfailurez" double precision, "compressionfailurex" double precision, "compressionfailurey" double precision, "compressionfailurez" double precision) INHERITS (ifc_ifcstructuralconnectioncondition);
CREATE TABLE ifc_ifcfan ("predefinedtype" text) INHERITS (ifc_ifcflowmovingdevice);
CREATE TABLE ifc_ifcfantype ("predefinedtype" text) INHERITS (ifc_ifcflowmovingdevicetype);
CREATE TABLE ifc_ifcfastener ("predefinedtype" text) INHERITS (ifc_ifcelementcomponent);
CREATE TABLE ifc_ifcfastenertype ("predefinedtype" text) INHERITS (ifc_ifcelementcomponenttype);
CREATE TABLE ifc_ifcfeatureelementaddition ("projectselements" bigint) INHERITS (ifc_ifcfeatureelement);
CREATE TABLE ifc_ifcfillareastyle ("modelordraughting" boolean, "fillstyles" bigint) INHERITS (ifc_ifcpresentationstyle);
CREATE TABLE ifc_ifcfillareastylehatching ("startofnexthatchline" text, "hatchlineangle" double precision, "hatchlineappearance" bigint, "pointofreferencehatchline" bigint, "patternstart" bigint) INHERITS (ifc_ifcgeometricrepresentationitem);
CREATE TABLE ifc_ifcfillareastyletiles ("tilingscale" double precision, "tilingpattern" bigint, "tiles" bigint) INHERITS (ifc_ifcgeometricrepresentationitem);
CREATE TABLE ifc_ifcfilter ("predefinedtype" text) INHERITS (ifc_ifcflowtreatmentdevice);
CREATE TABLE ifc_ifcfiltertype ("predefinedtype" text) INHERITS (ifc_ifcflowtreatmentdevicetype);
CREATE TABLE ifc_ifcfiresuppressionterminal ("predefinedtype" text) INHERITS (ifc_ifcflowterminal);
CREATE TABLE ifc_ifcfiresuppressionterminaltype ("predefinedtype" text) INHERITS (ifc_ifcflowterminaltype);
CREATE TABLE ifc_ifcflowinstrument ("predefinedtype" text) INHERITS (ifc_ifcdistributioncontrolelement);
CREATE TABLE ifc_ifcflowinstrumenttype ("predefinedtype" text) INHERITS (ifc_ifcdistributioncontrolelementtype);
CREATE TABLE ifc_ifcflowmeter ("predefinedtype" text) INHERITS (ifc_ifcflowcontroller);
CREATE TABLE ifc_ifcflowmetertype ("predefinedtype" text) INHERITS (ifc_ifcflowcontrollertype);
CREATE TABLE ifc_ifcfooting ("predefinedtype" text) INHERITS (ifc_ifcbuiltelement);
CREATE TABLE ifc_ifcfootingtype ("predefinedtype" text) INHERITS (ifc_ifcbuiltelementtype);
CREATE TABLE ifc_ifcfurnishingelement () INHERITS (ifc_ifcelement);
CREATE TABLE ifc_ifcfurnishingelementtype () INHERITS (ifc_ifcelementtype);
CREATE TABLE ifc_ifcfurniture ("predefinedtype" text) INHERITS (ifc_ifcfurnishingelement);
CREATE TABLE ifc_ifcfurnituretype ("assemblyplace" text, "predefinedtype" text) INHERITS (ifc_ifcfurnishingelementtype);
CREATE TABLE ifc_ifcgeographiccrs ("primemeridian" text, "angleunit" bigint, "heightunit" bigint) INHERITS (ifc_ifccoordinatereferencesystem);
CREATE TABLE ifc_ifcgeographicelement ("predefinedtype" text) INHERITS (ifc_ifcelement);
CREATE TABLE ifc_ifcgeographicelementtype ("predefinedtype" text) INHERITS (ifc_ifcelementtype);
CREATE TABLE ifc_ifcgeometricset ("elements" bigint) INHERITS (ifc_ifcgeometricrepresentationitem);
CREATE TABLE ifc_ifcgeometriccurveset () INHERITS (ifc_ifcgeometricset);
CREATE TABLE ifc_ifcrepresentationcontext ("contextidentifier" text, "contexttype" text, "representationsincontext" bigint) INHERITS (ifc_instance);
CREATE TABLE ifc_ifcgeometricrepresentationcontext ("coordinatespacedimension" integer, "precision" double precision, "worldcoordinatesystem" bigint, "truenorth" bigint, "hassubcontexts" bigint, "hascoordinateoperation" bigint) INHERITS (ifc_ifcrepresentationcontext);
CREATE TABLE ifc_ifcgeometricrepresentationsubcontext ("targetscale" double precision, "targetview" text, "userdefinedtargetview" text, "parentcontext" bigint) INHERITS (ifc_ifcgeometricrepresentationcontext);
CREATE TABLE ifc_ifcgeomodel () INHERITS (ifc_ifcgeotechnicalassembly);
CREATE TABLE ifc_ifcgeoslice () INHERITS (ifc_ifcgeotechnicalassembly);
CREATE TABLE ifc_ifcgeotechnicalstratum ("predefinedtype" text) INHERITS (ifc_ifcgeotechnicalelement);
CREATE TABLE ifc_ifcgradientcurve ("basecurve" bigint, "endpoint" bigint) INHERITS (ifc_ifccompositecurve);
CREATE TABLE ifc_ifcgrid ("predefinedtype" text, "uaxes" bigint, "vaxes" bigint, "waxes" bigint) INHERITS (ifc_ifcpositioningelement);
CREATE TABLE ifc_ifcgridaxis ("axistag" text, "samesense" boolean, "axiscurve" bigint, "partofw" bigint, "partofv" bigint, "partofu" bigint, "hasintersections" bigint) INHERITS (ifc_instance);
CREATE TABLE ifc_ifcobjectplacement ("placementrelto" bigint, "placesobject" bigint, "referencedbyplacements" bigint) INHERITS (ifc_instance);
CREATE TABLE ifc_ifcgridplacement ("placementlocation" bigint, "placementrefdirection" bigint) INHERITS (ifc_ifcobjectplacement);
CREATE TABLE ifc_ifcheatexchanger ("predefinedtype" text) INHERITS (ifc_ifcenergyconversiondevice);
CREATE TABLE ifc_ifcheatexchangertype ("predefinedtype" text) INHERITS (ifc_ifcenergyconversiondevicetype);
CREATE TABLE ifc_ifchumidifier ("predefinedtype" text) INHERITS (ifc_ifcenergyconversiondevice);
CREATE TABLE ifc_ifchumidifiertype ("predefinedtype" text) INHERITS (ifc_ifcenergyconversiondevicetype);
CREATE TABLE ifc_ifcimagetexture () INHERITS (ifc_ifcsurfacetexture);
CREATE TABLE ifc_ifcimpactprotectiondevice ("predefinedtype" text) INHERITS (ifc_ifcelementcomponent);
CREATE TABLE ifc_ifcimpactprotectiondevicetype ("predefinedtype" text) INHERITS (ifc_ifcelementcomponenttype);
CREATE TABLE ifc_ifcindexedcolourmap ("opacity" double precision, "mappedto" bigint, "colours" bigint, "colourindex" bigint) INHERITS (ifc_ifcpresentationitem);
CREATE TABLE ifc_ifcindexedpolycurve ("selfintersect" boolean, "points" bigint, "segments" bigint) INHERITS (ifc_ifcboundedcurve);
CREATE TABLE ifc_ifctessellateditem () INHERITS (ifc_ifcgeometricrepresentationitem);
CREATE TABLE ifc_ifcindexedpolygonalface ("coordindex" bigint, "tofaceset" bigint, "hastexcoords" bigint) INHERITS (ifc_ifctessellateditem);
CREATE TABLE ifc_ifcindexedpolygonalfacewithvoids ("innercoordindices" bigint) INHERITS (ifc_ifcindexedpolygonalface);
CREATE TABLE ifc_ifctexturecoordinate ("maps" bigint) INHERITS (ifc_ifcpresentationitem);
CREATE TABLE ifc_ifcindexedtexturemap ("mappedto" bigint, "texcoords" bigint) INHERITS (ifc_ifctexturecoordinate);
CREATE TABLE ifc_ifcindexedpolygonaltexturemap ("texcoordindices" bigint) INHERITS (ifc_ifcindexedtexturemap);
CREATE TABLE ifc_ifcindexedtriangletexturemap ("texcoordindex" bigint) INHERITS (ifc_ifcindexedtexturemap);
CREATE TABLE ifc_ifcinterceptor ("predefinedtype" text) INHERITS (ifc_ifcflowtreatmentdevice);
CREATE TABLE ifc_ifcinterceptortype ("predefinedtype" text) INHERITS (ifc_ifcflowtreatmentdevicetype);
CREATE TABLE ifc_ifcsurfacecurve ("masterrepresentation" text, "curve3d" bigint, "associatedgeometry" bigint) INHERITS (ifc_ifccurve);
CREATE TABLE ifc_ifcintersectioncurve () INHERITS (ifc_ifcsurfacecurve);
CREATE TABLE ifc_ifcinventory ("predefinedtype" text, "lastupdatedate" text, "jurisdiction" bigint, "responsiblepersons" bigint, "currentvalue" bigint, "originalvalue" bigint) INHERITS (ifc_ifcgroup);
CREATE TABLE ifc_ifctimeseries ("name" text, "description" text, "starttime" text, "endtime" text, "timeseriesdatatype" text, "dataorigin" text, "userdefineddataorigin" text, "unit" bigint, "hasexternalreference" bigint) INHERITS (ifc_instance);
CREATE TABLE ifc_ifcirregulartimeseries ("values" bigint) INHERITS (ifc_ifctimeseries);
CREATE TABLE ifc_ifcirregulartimeseriesvalue ("timestamp" text, "listvalues" bigint) INHERITS (ifc_instance);
CREATE TABLE ifc_ifcishapeprofiledef ("overallwidth" double precision, "overalldepth" double precision, "webthickness" double precision, "flangethickness" double precision, "filletradius" double precision, "flangeedgeradius" double precision, "flangeslope" double precision) INHERITS (ifc_ifcparameterizedprofiledef);
CREATE TABLE ifc_ifcjunctionbox ("predefinedtype" text) INHERITS (ifc_ifcflowfitting);
CREATE TABLE ifc_ifcjunctionboxtype ("predefinedtype" text) INHERITS (ifc_ifcflowfittingtype);
CREATE TABLE ifc_ifckerb ("predefinedtype" text) INHERITS (ifc_ifcbuiltelement);
CREATE TABLE ifc_ifckerbtype ("predefinedtype" text) INHERITS (ifc_ifcbuiltelementtype);
CREATE TABLE ifc_ifclaborresource ("predefinedtype" text) INHERITS (ifc_ifcconstructionresource);
CREATE TABLE ifc_ifclaborresourcetype ("predefinedtype" text) INHERITS (ifc_ifcconstructionresourcetype);
CREATE TABLE ifc_ifclagtime ("lagvalue" text, "durationtype" text) INHERITS (ifc_ifcschedulingtime);
CREATE TABLE ifc_ifclamp ("predefinedtype" text) INHERITS (ifc_ifcflowterminal);
CREATE TABLE ifc_ifclamptype ("predefinedtype" text) INHERITS (ifc_ifcflowterminaltype);
CREATE TABLE ifc_ifclibraryinformation ("name" text, "version" text, "versiondate" text, "location" text, "description" text, "publisher" bigint, "libraryinfoforobjects" bigint, "haslibraryreferences" bigint) INHERITS (ifc_ifcexternalinformation);
CREATE TABLE ifc_ifclibraryreference ("description" text, "language" text, "referencedlibrary" bigint, "libraryrefforobjects" bigint) INHERITS (ifc_ifcexternalreference);
CREATE TABLE ifc_ifclightdistributiondata ("mainplaneangle" double precision, "secondaryplaneangle" bigint, "luminousintensity" bigint) INHERITS (ifc_instance);
CREATE TABLE ifc_ifclightfixture ("predefinedtype" text) INHERITS (ifc_ifcflowterminal);
CREATE TABLE ifc_ifclightfixturetype ("predefinedtype" text) INHERITS (ifc_ifcflowterminaltype);
CREATE TABLE ifc_ifclightintensitydistribution ("lightdistributioncurve" text, "distributiondata" bigint) INHERITS (ifc_instance);
CREATE TABLE ifc_ifclightsource ("name" text, "ambientintensity" double precision, "intensity" double precision, "lightcolour" bigint) INHERITS (ifc_ifcgeometricrepresentationitem);
CREATE TABLE ifc_ifclightsourceambient () INHERITS (ifc_ifclightsource);
CREATE TABLE ifc_ifclightsourcedirectional ("orientation" bigint) INHERITS (ifc_ifclightsource);
CREATE TABLE ifc_ifclightsourcegoniometric ("colourtemperature" double precision, "luminousflux" double precision, "lightemissionsource" text, "position" bigint, "colourappearance" bigint, "lightdistributiondatasource" bigint) INHERITS (ifc_ifclightsource);
CREATE TABLE ifc_ifclightsourcepositional ("radius" double precision, "constantattenuation" double precision, "distanceattenuation" double precision, "quadricattenuation" double precision, "position" bigint) INHERITS (ifc_ifclightsource);
CREATE TABLE ifc_ifclightsourcespot ("concentrationexponent" double precision, "spreadangle" double precision, "beamwidthangle" double precision, "orientation" bigint) INHERITS (ifc_ifclightsourcepositional);
CREATE TABLE ifc_ifcline ("pnt" bigint, "dir" bigint) INHERITS (ifc_ifccurve);
CREATE TABLE ifc_ifclinearplacement ("relativeplacement" bigint, "cartesianposition" bigint) INHERITS (ifc_ifcobjectplacement);
CREATE TABLE ifc_ifcliquidterminal ("predefinedtype" text) INHERITS (ifc_ifcflowterminal);
CREATE TABLE ifc_ifcliquidterminaltype ("predefinedtype" text) INHERITS (ifc_ifcflowterminaltype);
CREATE TABLE ifc_ifclocalplacement ("relativeplacement" bigint) INHERITS (ifc_ifcobjectplacement);
CREATE TABLE ifc_ifclshapeprofiledef ("depth" double precision, "width" double precision, "thickness" double precision, "filletradius" double precision, "edgeradius" double precision, "legslope" double precision) INHERITS (ifc_ifcparameterizedprofiledef);
CREATE TABLE ifc_ifcmapconversion ("eastings" double precision, "northings" double precision, "orthogonalheight" double precision, "xaxisabscissa" double precision, "xaxisordinate" double precision, "scale" double precision) INHERITS (ifc_ifccoordinateoperation);
CREATE TABLE ifc_ifcmapconversionscaled ("factorx" double precision, "factory" double precision, "factorz" double precision) INHERITS (ifc_ifcmapconversion);
CREATE TABLE ifc_ifcmappeditem ("mappingsource" bigint, "mappingtarget" bigint) INHERITS (ifc_ifcrepresentationitem);
CREATE TABLE ifc_ifcmarinefacility ("predefinedtype" text) INHERITS (ifc_ifcfacility);
CREATE TABLE ifc_ifcmarinepart ("predefinedtype" text) INHERITS (ifc_ifcfacilitypart);
CREATE TABLE ifc_ifcmaterialdefinition ("associatedto" bigint, "hasexternalreferences" bigint, "hasproperties" bigint) INHERITS (ifc_instance);
CREATE TABLE ifc_ifcmaterial ("name" text, "description" text, "category" text, "hasrepresentation" bigint, "isrelatedwith" bigint, "relatesto" bigint) INHERITS (ifc_ifcmaterialdefinition);
CREATE TABLE ifc_ifcmaterialclassificationrelationship ("materialclassifications" bigint, "classifiedmaterial" bigint) INHERITS (ifc_instance);
CREATE TABLE ifc_ifcmaterialconstituent ("name" text, "description" text, "fraction" double precision, "category" text, "material" bigint, "tomaterialconstituentset" bigint) INHERITS (ifc_ifcmaterialdefinition);
CREATE TABLE ifc_ifcmaterialconstituentset ("name" text, "description" text, "materialconstituents" bigint) INHERITS (ifc_ifcmaterialdefinition);
CREATE TABLE ifc_ifcproductrepresentation ("name" text, "description" text, "representations" bigint) INHERITS (ifc_instance);
CREATE TABLE ifc_ifcmaterialdefinitionrepresentation ("representedmaterial" bigint) INHERITS (ifc_ifcproductrepresentation);
CREATE TABLE ifc_ifcmateriallayer ("layerthickness" double precision, "isventilated" boolean, "name" text, "description" text, "category" text, "priority" integer, "material" bigint, "tomateriallayerset" bigint) INHERITS (ifc_ifcmaterialdefinition);
CREATE TABLE ifc_ifcmateriallayerset ("layersetname" text, "description" text, "materiallayers" bigint) INHERITS (ifc_ifcmaterialdefinition);
CREATE TABLE ifc_ifcmaterialusagedefinition ("associatedto" bigint) INHERITS (ifc_instance);
CREATE TABLE ifc_ifcmateriallayersetusage ("layersetdirection" text, "directionsense" text, "offsetfromreferenceline" double precision, "referenceextent" double precision, "forlayerset" bigint) INHERITS (ifc_ifcmaterialusagedefinition);
CREATE TABLE ifc_ifcmateriallayerwithoffsets ("offsetdirection" text, "offsetvalues" bigint) INHERITS (ifc_ifcmateriallayer);
CREATE TABLE ifc_ifcmateriallist ("materials" bigint) INHERITS (ifc_instance);
CREATE TABLE ifc_ifcmaterialprofile ("name" text, "description" text, "priority" integer, "category" text, "material" bigint, "profile" bigint, "tomaterialprofileset" bigint) INHERITS (ifc_ifcmaterialdefinition);
CREATE TABLE ifc_ifcmaterialprofileset ("name" text, "description" text, "materialprofiles" bigint, "compositeprofile" bigint) INHERITS (ifc_ifcmaterialdefinition);
CREATE TABLE ifc_ifcmaterialprofilesetusage ("cardinalpoint" integer, "referenceextent" double precision, "forprofileset" bigint) INHERITS (ifc_ifcmaterialusagedefinition);
CREATE TABLE ifc_ifcmaterialprofilesetusagetapering ("cardinalendpoint" integer, "forprofileendset" bigint) INHERITS (ifc_ifcmaterialprofilesetusage);
CREATE TABLE ifc_ifcmaterialprofilewithoffsets ("offsetvalues" bigint) INHERITS (ifc_ifcmaterialprofile);
CREATE TABLE ifc_ifcmaterialproperties ("material" bigint) INHERITS (ifc_ifcextendedproperties);
CREATE TABLE ifc_ifcmaterialrelationship ("materialexpression" text, "relatingmaterial" bigint, "relatedmaterials" bigint) INHERITS (ifc_ifcresourcelevelrelationship);
CREATE TABLE ifc_ifcmeasurewithunit ("valuecomponent" text, "unitcomponent" bigint) INHERITS (ifc_instance);
CREATE TABLE ifc_ifcmechanicalfastener ("nominaldiameter" double precision, "nominallength" double precision, "predefinedtype" text) INHERITS (ifc_ifcelementcomponent);
CREATE TABLE ifc_ifcmechanicalfastenertype ("predefinedtype" text, "nominaldiameter" double precision, "nominallength" double precision) INHERITS (ifc_ifcelementcomponenttype);
CREATE TABLE ifc_ifcmedicaldevice ("predefinedtype" text) INHERITS (ifc_ifcflowterminal);
CREATE TABLE ifc_ifcmedicaldevicetype ("predefinedtype" text) INHERITS (ifc_ifcflowterminaltype);
CREATE TABLE ifc_ifcmember ("predefinedtype" text) INHERITS (ifc_ifcbuiltelement);
CREATE TABLE ifc_ifcmembertype ("predefinedtype" text) INHERITS (ifc_ifcbuiltelementtype);
CREATE TABLE ifc_ifcmetric ("benchmark" text, "valuesource" text, "datavalue" bigint, "referencepath" bigint) INHERITS (ifc_ifcconstraint);
CREATE TABLE ifc_ifcmirroredprofiledef () INHERITS (ifc_ifcderivedprofiledef);
CREATE TABLE ifc_ifcmobiletelecommunicationsappliance ("predefinedtype" text) INHERITS (ifc_ifcflowterminal);
CREATE TABLE ifc_ifcmobiletelecommunicationsappliancetype ("predefinedtype" text) INHERITS (ifc_ifcflowterminaltype);
CREATE TABLE ifc_ifcmonetaryunit ("currency" text) INHERITS (ifc_instance);
CREATE TABLE ifc_ifcmooringdevice ("predefinedtype" text) INHERITS (ifc_ifcbuiltelement);
CREATE TABLE ifc_ifcmooringdevicetype ("predefinedtype" text) INHERITS (ifc_ifcbuiltelementtype);
CREATE TABLE ifc_ifcmotorconnection ("predefinedtype" text) INHERITS (ifc_ifcenergyconversiondevice);
CREATE TABLE ifc_ifcmotorconnectiontype ("predefinedtype" text) INHERITS (ifc_ifcenergyconversiondevicetype);
CREATE TABLE ifc_ifcnavigationelement ("predefinedtype" text) INHERITS (ifc_ifcbuiltelement);
CREATE TABLE ifc_ifcnavigationelementtype ("predefinedtype" text) INHERITS (ifc_ifcbuiltelementtype);
CREATE TABLE ifc_ifcobjective ("logicalaggregator" text, "objectivequalifier" text, "userdefinedqualifier" text, "benchmarkvalues" bigint) INHERITS (ifc_ifcconstraint);
CREATE TABLE ifc_ifcoccupant ("predefinedtype" text) INHERITS (ifc_ifcactor);
CREATE TABLE ifc_ifcoffsetcurve ("basiscurve" bigint) INHERITS (ifc_ifccurve);
CREATE TABLE ifc_ifcoffsetcurve2d ("distance" double precision, "selfintersect" boolean) INHERITS (ifc_ifcoffsetcurve);
CREATE TABLE ifc_ifcoffsetcurve3d ("distance" double precision, "selfintersect" boolean, "refdirection" bigint) INHERITS (ifc_ifcoffsetcurve);
CREATE TABLE ifc_ifcoffsetcurvebydistances ("tag" text, "offsetvalues" bigint) INHERITS (ifc_ifcoffsetcurve);
CREATE TABLE ifc_ifcopencrossprofiledef ("horizontalwidths" boolean, "widths" bigint, "slopes" bigint, "tags" bigint, "offsetpoint" bigint) INHERITS (ifc_ifcprofiledef);
CREATE TABLE ifc_ifcopeningelement ("predefinedtype" text, "hasfillings" bigint) INHERITS (ifc_ifcfeatureelementsubtraction);
CREATE TABLE ifc_ifcopenshell () INHERITS (ifc_ifcconnectedfaceset);
CREATE TABLE ifc_ifcorganization ("identification" text, "name" text, "description" text, "roles" bigint, "addresses" bigint, "isrelatedby" bigint, "relates" bigint, "engages" bigint) INHERITS (ifc_instance);
CREATE TABLE ifc_ifcorganizationrelationship ("relatingorganization" bigint, "relatedorganizations" bigint) INHERITS (ifc_ifcresourcelevelrelationship);
CREATE TABLE ifc_ifcorientededge ("orientation" boolean, "edgeelement" bigint) INHERITS (ifc_ifcedge);
CREATE TABLE ifc_ifcouterboundarycurve () INHERITS (ifc_ifcboundarycurve);
CREATE TABLE ifc_ifcoutlet ("predefinedtype" text) INHERITS (ifc_ifcflowterminal);
CREATE TABLE ifc_ifcoutlettype ("predefinedtype" text) INHERITS (ifc_ifcflowterminaltype);
CREATE TABLE ifc_ifcownerhistory ("state" text, "changeaction" text, "lastmodifieddate" integer, "creationdate" integer, "owninguser" bigint, "owningapplication" bigint, "lastmodifyinguser" bigint, "lastmodifyingapplication" bigint) INHERITS (ifc_instance);
CREATE TABLE ifc_ifcpath ("edgelist" bigint) INHERITS (ifc_ifctopologicalrepresentationitem);
CREATE TABLE ifc_ifcpavement ("predefinedtype" text) INHERITS (ifc_ifcbuiltelement);
CREATE TABLE ifc_ifcpavementtype ("predefinedtype" text) INHERITS (ifc_ifcbuiltelementtype);
CREATE TABLE ifc_ifcpcurve ("basissurface" bigint, "referencecurve" bigint) INHERITS (ifc_ifccurve);
CREATE TABLE ifc_ifcperformancehistory ("lifecyclephase" text, "predefinedtype" text) INHERITS (ifc_ifccontrol);
CREATE TABLE ifc_ifcpermeablecoveringproperties ("operationtype" text, "panelposition" text, "framedepth" double precision, "framethickness" double precision, "shapeaspectstyle" bigint) INHERITS (ifc_ifcpredefinedpropertyset);
CREATE TABLE ifc_ifcpermit ("predefinedtype" text, "status" text, "longdescription" text) INHERITS (ifc_ifccontrol);
CREATE TABLE ifc_ifcperson ("identification" text, "familyname" text, "givenname" text, "middlenames" bigint, "prefixtitles" bigint, "suffixtitles" bigint, "roles" bigint, "addresses" bigint, "engagedin" bigint) INHERITS (ifc_instance);
CREATE TABLE ifc_ifcpersonandorganization ("theperson" bigint, "theorganization" bigint, "roles" bigint) INHERITS (ifc_instance);
CREATE TABLE ifc_ifcphysicalquantity ("name" text, "description" text, "hasexternalreferences" bigint, "partofcomplex" bigint) INHERITS (ifc_instance);
CREATE TABLE ifc_ifcphysicalcomplexquantity ("discrimination" text, "quality" text, "usage" text, "hasquantities" bigint) INHERITS (ifc_ifcphysicalquantity);
CREATE TABLE ifc_ifcphysicalsimplequantity ("unit" bigint) INHERITS (ifc_ifcphysicalquantity);
CREATE TABLE ifc_ifcpile ("predefinedtype" text, "constructiontype" text) INHERITS (ifc_ifcdeepfoundation);
CREATE TABLE ifc_ifcpiletype ("predefinedtype" text) INHERITS (ifc_ifcdeepfoundationtype);
CREATE TABLE ifc_ifcpipefitting ("predefinedtype" text) INHERITS (ifc_ifcflowfitting);
CREATE TABLE ifc_ifcpipefittingtype ("predefinedtype" text) INHERITS (ifc_ifcflowfittingtype);
CREATE TABLE ifc_ifcpipesegment ("predefinedtype" text) INHERITS (ifc_ifcflowsegment);
CREATE TABLE ifc_ifcpipesegmenttype ("predefinedtype" text) INHERITS (ifc_ifcflowsegmenttype);
CREATE TABLE ifc_ifcpixeltexture ("width" integer, "height" integer, "colourcomponents" integer, "pixel" bigint) INHERITS (ifc_ifcsurfacetexture);
CREATE TABLE ifc_ifcplanarextent ("sizeinx" double precision, "sizeiny" double precision) INHERITS (ifc_ifcgeometricrepresentationitem);
CREATE TABLE ifc_ifcplanarbox ("placement" bigint) INHERITS (ifc_ifcplanarextent);
CREATE TABLE ifc_ifcplane () INHERITS (ifc_ifcelementarysurface);
CREATE TABLE ifc_ifcplate ("predefinedtype" text) INHERITS (ifc_ifcbuiltelement);
CREATE TABLE ifc_ifcplatetype ("predefinedtype" text) INHERITS (ifc_ifcbuiltelementtype);
CREATE TABLE ifc_ifcpointbydistanceexpression ("distancealong" text, "offsetlateral" double precision, "offsetvertical" double precision, "offsetlongitudinal" double precision, "basiscurve" bigint) INHERITS (ifc_ifcpoint);
CREATE TABLE ifc_ifcpointoncurve ("pointparameter" double precision, "basiscurve" bigint) INHERITS (ifc_ifcpoint);
CREATE TABLE ifc_ifcpointonsurface ("pointparameteru" double precision, "pointparameterv" double precision, "basissurface" bigint) INHERITS (ifc_ifcpoint);
CREATE TABLE ifc_ifcpolygonalboundedhalfspace ("position" bigint, "polygonalboundary" bigint) INHERITS (ifc_ifchalfspacesolid);
CREATE TABLE ifc_ifctessellatedfaceset ("coordinates" bigint, "hascolours" bigint, "hastextures" bigint) INHERITS (ifc_ifctessellateditem);
CREATE TABLE ifc_ifcpolygonalfaceset ("closed" boolean, "faces" bigint, "pnindex" bigint) INHERITS (ifc_ifctessellatedfaceset);
CREATE TABLE ifc_ifcpolyline ("points" bigint) INHERITS (ifc_ifcboundedcurve);
CREATE TABLE ifc_ifcpolyloop ("polygon" bigint) INHERITS (ifc_ifcloop);
CREATE TABLE ifc_ifcpolynomialcurve ("position" bigint, "coefficientsx" bigint, "coefficientsy" bigint, "coefficientsz" bigint) INHERITS (ifc_ifccurve);
CREATE TABLE ifc_ifcpostaladdress ("internallocation" text, "postalbox" text, "town" text, "region" text, "postalcode" text, "country" text, "addresslines" bigint) INHERITS (ifc_ifcaddress);
CREATE TABLE ifc_ifcpredefinedproperties () INHERITS (ifc_ifcpropertyabstraction);
CREATE TABLE ifc_ifcpredefinedtextfont () INHERITS (ifc_ifcpredefineditem);
CREATE TABLE ifc_ifcpresentationlayerassignment ("name" text, "description" text, "identifier" text, "assigneditems" bigint) INHERITS (ifc_instance);
CREATE TABLE ifc_ifcpresentationlayerwithstyle ("layeron" boolean, "layerfrozen" boolean, "layerblocked" boolean, "layerstyles" bigint) INHERITS (ifc_ifcpresentationlayerassignment);
CREATE TABLE ifc_ifcprocedure ("predefinedtype" text) INHERITS (ifc_ifcprocess);
CREATE TABLE ifc_ifcproceduretype ("predefinedtype" text) INHERITS (ifc_ifctypeprocess);
CREATE TABLE ifc_ifcproductdefinitionshape ("shapeofproduct" bigint, "hasshapeaspects" bigint) INHERITS (ifc_ifcproductrepresentation);
CREATE TABLE ifc_ifcprofileproperties ("profiledefinition" bigint) INHERITS (ifc_ifcextendedproperties);
CREATE TABLE ifc_ifcproject () INHERITS (ifc_ifccontext);
CREATE TABLE ifc_ifcprojectedcrs ("verticaldatum" text, "mapprojection" text, "mapzone" text, "mapunit" bigint) INHERITS (ifc_ifccoordinatereferencesystem);
CREATE TABLE ifc_ifcprojectionelement ("predefinedtype" text) INHERITS (ifc_ifcfeatureelementaddition);
CREATE TABLE ifc_ifcprojectlibrary () INHERITS (ifc_ifccontext);
CREATE TABLE ifc_ifcprojectorder ("predefinedtype" text, "status" text, "longdescription" text) INHERITS (ifc_ifccontrol);
CREATE TABLE ifc_ifcsimpleproperty () INHERITS (ifc_ifcproperty);
CREATE TABLE ifc_ifcpropertyboundedvalue ("upperboundvalue" text, "lowerboundvalue" text, "setpointvalue" text, "unit" bigint) INHERITS (ifc_ifcsimpleproperty);
CREATE TABLE ifc_ifcpropertydependencyrelationship ("expression" text, "dependingproperty" bigint, "dependantproperty" bigint) INHERITS (ifc_ifcresourcelevelrelationship);
CREATE TABLE ifc_ifcpropertyenumeratedvalue ("enumerationvalues" bigint, "enumerationreference" bigint) INHERITS (ifc_ifcsimpleproperty);
CREATE TABLE ifc_ifcpropertyenumeration ("name" text, "enumerationvalues" bigint, "unit" bigint) INHERITS (ifc_ifcpropertyabstraction);
CREATE TABLE ifc_ifcpropertylistvalue ("listvalues" bigint, "unit" bigint) INHERITS (ifc_ifcsimpleproperty);
CREATE TABLE ifc_ifcpropertyreferencevalue ("usagename" text, "propertyreference" bigint) INHERITS (ifc_ifcsimpleproperty);
CREATE TABLE ifc_ifcpropertyset ("hasproperties" bigint) INHERITS (ifc_ifcpropertysetdefinition);
CREATE TABLE ifc_ifcpropertysettemplate ("templatetype" text, "applicableentity" text, "haspropertytemplates" bigint, "defines" bigint) INHERITS (ifc_ifcpropertytemplatedefinition);
CREATE TABLE ifc_ifcpropertysinglevalue ("nominalvalue" text, "unit" bigint) INHERITS (ifc_ifcsimpleproperty);
CREATE TABLE ifc_ifcpropertytablevalue ("expression" text, "curveinterpolation" text, "definingvalues" bigint, "definedvalues" bigint, "definingunit" bigint, "definedunit" bigint) INHERITS (ifc_ifcsimpleproperty);
CREATE TABLE ifc_ifcprotectivedevice ("predefinedtype" text) INHERITS (ifc_ifcflowcontroller);
CREATE TABLE ifc_ifcprotectivedevicetrippingunit ("predefinedtype" text) INHERITS (ifc_ifcdistributioncontrolelement);
CREATE TABLE ifc_ifcprotectivedevicetrippingunittype ("predefinedtype" text) INHERITS (ifc_ifcdistributioncontrolelementtype);
CREATE TABLE ifc_ifcprotectivedevicetype ("predefinedtype" text) INHERITS (ifc_ifcflowcontrollertype);
CREATE TABLE ifc_ifcpump ("predefinedtype" text) INHERITS (ifc_ifcflowmovingdevice);
CREATE TABLE ifc_ifcpumptype ("predefinedtype" text) INHERITS (ifc_ifcflowmovingdevicetype);
CREATE TABLE ifc_ifcquantityarea ("areavalue" double precision, "formula" text) INHERITS (ifc_ifcphysicalsimplequantity);
CREATE TABLE ifc_ifcquantitycount ("countvalue" integer, "formula" text) INHERITS (ifc_ifcphysicalsimplequantity);
CREATE TABLE ifc_ifcquantitylength ("lengthvalue" double precision, "formula" text) INHERITS (ifc_ifcphysicalsimplequantity);
CREATE TABLE ifc_ifcquantitynumber ("numbervalue" integer, "formula" text) INHERITS (ifc_ifcphysicalsimplequantity);
CREATE TABLE ifc_ifcquantitytime ("timevalue" double precision, "formula" text) INHERITS (ifc_ifcphysicalsimplequantity);
CREATE TABLE ifc_ifcquantityvolume ("volumevalue" double precision, "formula" text) INHERITS (ifc_ifcphysicalsimplequantity);
CREATE TABLE ifc_ifcquantityweight ("weightvalue" double precision, "formula" text) INHERITS (ifc_ifcphysicalsimplequantity);
CREATE TABLE ifc_ifcrail ("predefinedtype" text) INHERITS (ifc_ifcbuiltelement);
CREATE TABLE ifc_ifcrailing ("predefinedtype" text) INHERITS (ifc_ifcbuiltelement);
CREATE TABLE ifc_ifcrailingtype ("predefinedtype" text) INHERITS (ifc_ifcbuiltelementtype);
CREATE TABLE ifc_ifcrailtype ("predefinedtype" text) INHERITS (ifc_ifcbuiltelementtype);
CREATE TABLE ifc_ifcrailway ("predefinedtype" text) INHERITS (ifc_ifcfacility);
CREATE TABLE ifc_ifcrailwaypart ("predefinedtype" text) INHERITS (ifc_ifcfacilitypart);
CREATE TABLE ifc_ifcramp ("predefinedtype" text) INHERITS (ifc_ifcbuiltelement);
CREATE TABLE ifc_ifcrampflight ("predefinedtype" text) INHERITS (ifc_ifcbuiltelement);
CREATE TABLE ifc_ifcrampflighttype ("predefinedtype" text) INHERITS (ifc_ifcbuiltelementtype);
CREATE TABLE ifc_ifcramptype ("predefinedtype" text) INHERITS (ifc_ifcbuiltelementtype);
CREATE TABLE ifc_ifcrationalbsplinecurvewithknots ("weightsdata" bigint) INHERITS (ifc_ifcbsplinecurvewithknots);
CREATE TABLE ifc_ifcrationalbsplinesurfacewithknots ("weightsdata" bigint) INHERITS (ifc_ifcbsplinesurfacewithknots);
CREATE TABLE ifc_ifcrectangleprofiledef ("xdim" double precision, "ydim" double precision) INHERITS (ifc_ifcparameterizedprofiledef);
CREATE TABLE ifc_ifcrectanglehollowprofiledef ("wallthickness" double precision, "innerfilletradius" double precision, "outerfilletradius" double precision) INHERITS (ifc_ifcrectangleprofiledef);
CREATE TABLE ifc_ifcrectangularpyramid ("xlength" double precision, "ylength" double precision, "height" double precision) INHERITS (ifc_ifccsgprimitive3d);
CREATE TABLE ifc_ifcrectangulartrimmedsurface ("u1" double precision, "v1" double precision, "u2" double precision, "v2" double precision, "usense" boolean, "vsense" boolean, "basissurface" bigint) INHERITS (ifc_ifcboundedsurface);
CREATE TABLE ifc_ifcrecurrencepattern ("recurrencetype" text, "position" integer, "interval" integer, "occurrences" integer, "daycomponent" bigint, "weekdaycomponent" bigint, "monthcomponent" bigint, "timeperiods" bigint) INHERITS (ifc_instance);
CREATE TABLE ifc_ifcreference ("typeidentifier" text, "attributeidentifier" text, "instancename" text, "listpositions" bigint, "innerreference" bigint) INHERITS (ifc_instance);
CREATE TABLE ifc_ifcreferent ("predefinedtype" text) INHERITS (ifc_ifcpositioningelement);
CREATE TABLE ifc_ifcregulartimeseries ("timestep" double precision, "values" bigint) INHERITS (ifc_ifctimeseries);
CREATE TABLE ifc_ifcreinforcedsoil ("predefinedtype" text) INHERITS (ifc_ifcearthworkselement);
CREATE TABLE ifc_ifcreinforcementbarproperties ("totalcrosssectionarea" double precision, "steelgrade" text, "barsurface" text, "effectivedepth" double precision, "nominalbardiameter" double precision, "barcount" integer) INHERITS (ifc_ifcpredefinedproperties);
CREATE TABLE ifc_ifcreinforcementdefinitionproperties ("definitiontype" text, "reinforcementsectiondefinitions" bigint) INHERITS (ifc_ifcpredefinedpropertyset);
CREATE TABLE ifc_ifcreinforcingelement ("steelgrade" text) INHERITS (ifc_ifcelementcomponent);
CREATE TABLE ifc_ifcreinforcingbar ("nominaldiameter" double precision, "crosssectionarea" double precision, "barlength" double precision, "predefinedtype" text, "barsurface" text) INHERITS (ifc_ifcreinforcingelement);
CREATE TABLE ifc_ifcreinforcingelementtype () INHERITS (ifc_ifcelementcomponenttype);
CREATE TABLE ifc_ifcreinforcingbartype ("predefinedtype" text, "nominaldiameter" double precision, "crosssectionarea" double precision, "barlength" double precision, "barsurface" text, "bendingshapecode" text, "bendingparameters" bigint) INHERITS (ifc_ifcreinforcingelementtype);
CREATE TABLE ifc_ifcreinforcingmesh ("meshlength" double precision, "meshwidth" double precision, "longitudinalbarnominaldiameter" double precision, "transversebarnominaldiameter" double precision, "longitudinalbarcrosssectionarea" double precision, "transversebarcrosssectionarea" double precision, "longitudinalbarspacing" double precision, "transversebarspacing" double precision, "predefinedtype" text) INHERITS (ifc_ifcreinforcingelement);
CREATE TABLE ifc_ifcreinforcingmeshtype ("predefinedtype" text, "meshlength" double precision, "meshwidth" double precision, "longitudinalbarnominaldiameter" double precision, "transversebarnominaldiameter" double precision, "longitudinalbarcrosssectionarea" double precision, "transversebarcrosssectionarea" double precision, "longitudinalbarspacing" double precision, "transversebarspacing" double precision, "bendingshapecode" text, "bendingparameters" bigint) INHERITS (ifc_ifcreinforcingelementtype);
CREATE TABLE ifc_ifcrelationship () INHERITS (ifc_ifcroot);
CREATE TABLE ifc_ifcreldecomposes () INHERITS (ifc_ifcrelationship);
CREATE TABLE ifc_ifcreladherestoelement ("relatingelement" bigint, "relatedsurfacefeatures" bigint) INHERITS (ifc_ifcreldecomposes);
CREATE TABLE ifc_ifcrelaggregates ("relatingobject" bigint, "relatedobjects" bigint) INHERITS (ifc_ifcreldecomposes);
CREATE TABLE ifc_ifcrelassigns ("relatedobjectstype" boolean, "relatedobjects" bigint) INHERITS (ifc_ifcrelationship);
CREATE TABLE ifc_ifcrelassignstoactor ("relatingactor" bigint, "actingrole" bigint) INHERITS (ifc_ifcrelassigns);
CREATE TABLE ifc_ifcrelassignstocontrol ("relatingcontrol" bigint) INHERITS (ifc_ifcrelassigns);
CREATE TABLE ifc_ifcrelassignstogroup ("relatinggroup" bigint) INHERITS (ifc_ifcrelassigns);
CREATE TABLE ifc_ifcrelassignstogroupbyfactor ("factor" double precision) INHERITS (ifc_ifcrelassignstogroup);
CREATE TABLE ifc_ifcrelassignstoprocess ("relatingprocess" bigint, "quantityinprocess" bigint) INHERITS (ifc_ifcrelassigns);
CREATE TABLE ifc_ifcrelassignstoproduct ("relatingproduct" bigint) INHERITS (ifc_ifcrelassigns);
CREATE TABLE ifc_ifcrelassignstoresource ("relatingresource" bigint) INHERITS (ifc_ifcrelassigns);
CREATE TABLE ifc_ifcrelassociates ("relatedobjects" bigint) INHERITS (ifc_ifcrelationship);
CREATE TABLE ifc_ifcrelassociatesapproval ("relatingapproval" bigint) INHERITS (ifc_ifcrelassociates);
CREATE TABLE ifc_ifcrelassociatesclassification ("relatingclassification" bigint) INHERITS (ifc_ifcrelassociates);
CREATE TABLE ifc_ifcrelassociatesconstraint ("intent" text, "relatingconstraint" bigint) INHERITS (ifc_ifcrelassociates);
CREATE TABLE ifc_ifcrelassociatesdocument ("relatingdocument" bigint) INHERITS (ifc_ifcrelassociates);
CREATE TABLE ifc_ifcrelassociateslibrary ("relatinglibrary" bigint) INHERITS (ifc_ifcrelassociates);
CREATE TABLE ifc_ifcrelassociatesmaterial ("relatingmaterial" bigint) INHERITS (ifc_ifcrelassociates);
CREATE TABLE ifc_ifcrelassociatesprofiledef ("relatingprofiledef" bigint) INHERITS (ifc_ifcrelassociates);
CREATE TABLE ifc_ifcrelconnects () INHERITS (ifc_ifcrelationship);
CREATE TABLE ifc_ifcrelconnectselements ("connectiongeometry" bigint, "relatingelement" bigint, "relatedelement" bigint) INHERITS (ifc_ifcrelconnects);
CREATE TABLE ifc_ifcrelconnectspathelements ("relatedconnectiontype" text, "relatingconnectiontype" text, "relatingpriorities" bigint, "relatedpriorities" bigint) INHERITS (ifc_ifcrelconnectselements);
CREATE TABLE ifc_ifcrelconnectsports ("relatingport" bigint, "relatedport" bigint, "realizingelement" bigint) INHERITS (ifc_ifcrelconnects);
CREATE TABLE ifc_ifcrelconnectsporttoelement ("relatingport" bigint, "relatedelement" bigint) INHERITS (ifc_ifcrelconnects);
CREATE TABLE ifc_ifcrelconnectsstructuralactivity ("relatingelement" bigint, "relatedstructuralactivity" bigint) INHERITS (ifc_ifcrelconnects);
CREATE TABLE ifc_ifcrelconnectsstructuralmember ("supportedlength" double precision, "relatingstructuralmember" bigint, "relatedstructuralconnection" bigint, "appliedcondition" bigint, "additionalconditions" bigint, "conditioncoordinatesystem" bigint) INHERITS (ifc_ifcrelconnects);
CREATE TABLE ifc_ifcrelconnectswitheccentricity ("connectionconstraint" bigint) INHERITS (ifc_ifcrelconnectsstructuralmember);
CREATE TABLE ifc_ifcrelconnectswithrealizingelements ("connectiontype" text, "realizingelements" bigint) INHERITS (ifc_ifcrelconnectselements);
CREATE TABLE ifc_ifcrelcontainedinspatialstructure ("relatedelements" bigint, "relatingstructure" bigint) INHERITS (ifc_ifcrelconnects);
CREATE TABLE ifc_ifcrelcoversbldgelements ("relatingbuildingelement" bigint, "relatedcoverings" bigint) INHERITS (ifc_ifcrelconnects);
CREATE TABLE ifc_ifcrelcoversspaces ("relatingspace" bigint, "relatedcoverings" bigint) INHERITS (ifc_ifcrelconnects);
CREATE TABLE ifc_ifcreldeclares ("relatingcontext" bigint, "relateddefinitions" bigint) INHERITS (ifc_ifcrelationship);
CREATE TABLE ifc_ifcreldefines () INHERITS (ifc_ifcrelationship);
CREATE TABLE ifc_ifcreldefinesbyobject ("relatedobjects" bigint, "relatingobject" bigint) INHERITS (ifc_ifcreldefines);
CREATE TABLE ifc_ifcreldefinesbyproperties ("relatedobjects" bigint, "relatingpropertydefinition" bigint) INHERITS (ifc_ifcreldefines);
CREATE TABLE ifc_ifcreldefinesbytemplate ("relatedpropertysets" bigint, "relatingtemplate" bigint) INHERITS (ifc_ifcreldefines);
CREATE TABLE ifc_ifcreldefinesbytype ("relatedobjects" bigint, "relatingtype" bigint) INHERITS (ifc_ifcreldefines);
CREATE TABLE ifc_ifcrelfillselement ("relatingopeningelement" bigint, "relatedbuildingelement" bigint) INHERITS (ifc_ifcrelconnects);
CREATE TABLE ifc_ifcrelflowcontrolelements ("relatedcontrolelements" bigint, "relatingflowelement" bigint) INHERITS (ifc_ifcrelconnects);
CREATE TABLE ifc_ifcrelinterfereselements ("interferencetype" text, "impliedorder" boolean, "relatingelement" bigint, "relatedelement" bigint, "interferencegeometry" bigint, "interferencespace" bigint) INHERITS (ifc_ifcrelconnects);
CREATE TABLE ifc_ifcrelnests ("relatingobject" bigint, "relatedobjects" bigint) INHERITS (ifc_ifcreldecomposes);
CREATE TABLE ifc_ifcrelpositions ("relatingpositioningelement" bigint, "relatedproducts" bigint) INHERITS (ifc_ifcrelconnects);
CREATE TABLE ifc_ifcrelprojectselement ("relatingelement" bigint, "relatedfeatureelement" bigint) INHERITS (ifc_ifcreldecomposes);
CREATE TABLE ifc_ifcrelreferencedinspatialstructure ("relatedelements" bigint, "relatingstructure" bigint) INHERITS (ifc_ifcrelconnects);
CREATE TABLE ifc_ifcrelsequence ("sequencetype" text, "userdefinedsequencetype" text, "relatingprocess" bigint, "relatedprocess" bigint, "timelag" bigint) INHERITS (ifc_ifcrelconnects);
CREATE TABLE ifc_ifcrelservicesbuildings ("relatingsystem" bigint, "relatedbuildings" bigint) INHERITS (ifc_ifcrelconnects);
CREATE TABLE ifc_ifcrelspaceboundary ("physicalorvirtualboundary" text, "internalorexternalboundary" text, "relatingspace" bigint, "relatedbuildingelement" bigint, "connectiongeometry" bigint) INHERITS (ifc_ifcrelconnects);
CREATE TABLE ifc_ifcrelspaceboundary1stlevel ("parentboundary" bigint, "innerboundaries" bigint) INHERITS (ifc_ifcrelspaceboundary);
CREATE TABLE ifc_ifcrelspaceboundary2ndlevel ("correspondingboundary" bigint, "corresponds" bigint) INHERITS (ifc_ifcrelspaceboundary1stlevel);
CREATE TABLE ifc_ifcrelvoidselement ("relatingbuildingelement" bigint, "relatedopeningelement" bigint) INHERITS (ifc_ifcreldecomposes);
CREATE TABLE ifc_ifcreparametrisedcompositecurvesegment ("paramlength" double precision) INHERITS (ifc_ifccompositecurvesegment);
CREATE TABLE ifc_ifcrepresentation ("representationidentifier" text, "representationtype" text, "contextofitems" bigint, "items" bigint, "representationmap" bigint, "layerassignments" bigint, "ofproductrepresentation" bigint) INHERITS (ifc_instance);
CREATE TABLE ifc_ifcrepresentationmap ("mappingorigin" bigint, "mappedrepresentation" bigint, "hasshapeaspects" bigint, "mapusage" bigint) INHERITS (ifc_instance);
CREATE TABLE ifc_ifcresourceapprovalrelationship ("relatedresourceobjects" bigint, "relatingapproval" bigint) INHERITS (ifc_ifcresourcelevelrelationship);
CREATE TABLE ifc_ifcresourceconstraintrelationship ("relatingconstraint" bigint, "relatedresourceobjects" bigint) INHERITS (ifc_ifcresourcelevelrelationship);
CREATE TABLE ifc_ifcresourcetime ("schedulework" text, "scheduleusage" double precision, "schedulestart" text, "schedulefinish" text, "schedulecontour" text, "levelingdelay" text, "isoverallocated" boolean, "statustime" text, "actualwork" text, "actualusage" double precision, "actualstart" text, "actualfinish" text, "remainingwork" text, "remainingusage" double precision, "completion" double precision) INHERITS (ifc_ifcschedulingtime);
CREATE TABLE ifc_ifcrevolvedareasolid ("angle" double precision, "axis" bigint) INHERITS (ifc_ifcsweptareasolid);
CREATE TABLE ifc_ifcrevolvedareasolidtapered ("endsweptarea" bigint) INHERITS (ifc_ifcrevolvedareasolid);
CREATE TABLE ifc_ifcrightcircularcone ("height" double precision, "bottomradius" double precision) INHERITS (ifc_ifccsgprimitive3d);
CREATE TABLE ifc_ifcrightcircularcylinder ("height" double precision, "radius" double precision) INHERITS (ifc_ifccsgprimitive3d);
CREATE TABLE ifc_ifcrigidoperation ("firstcoordinate" text, "secondcoordinate" text, "height" double precision) INHERITS (ifc_ifccoordinateoperation);
CREATE TABLE ifc_ifcroad ("predefinedtype" text) INHERITS (ifc_ifcfacility);
CREATE TABLE ifc_ifcroadpart ("predefinedtype" text) INHERITS (ifc_ifcfacilitypart);
CREATE TABLE ifc_ifcroof ("predefinedtype" text) INHERITS (ifc_ifcbuiltelement);
CREATE TABLE ifc_ifcrooftype ("predefinedtype" text) INHERITS (ifc_ifcbuiltelementtype);
CREATE TABLE ifc_ifcroundedrectangleprofiledef ("roundingradius" double precision) INHERITS (ifc_ifcrectangleprofiledef);
CREATE TABLE ifc_ifcsanitaryterminal ("predefinedtype" text) INHERITS (ifc_ifcflowterminal);
CREATE TABLE ifc_ifcsanitaryterminaltype ("predefinedtype" text) INHERITS (ifc_ifcflowterminaltype);
CREATE TABLE ifc_ifcseamcurve () INHERITS (ifc_ifcsurfacecurve);
CREATE TABLE ifc_ifcsecondorderpolynomialspiral ("quadraticterm" double precision, "linearterm" double precision, "constantterm" double precision) INHERITS (ifc_ifcspiral);
CREATE TABLE ifc_ifcsectionedsolid ("directrix" bigint, "crosssections" bigint) INHERITS (ifc_ifcsolidmodel);
CREATE TABLE ifc_ifcsectionedsolidhorizontal ("crosssectionpositions" bigint) INHERITS (ifc_ifcsectionedsolid);
CREATE TABLE ifc_ifcsectionedspine ("spinecurve" bigint, "crosssections" bigint, "crosssectionpositions" bigint) INHERITS (ifc_ifcgeometricrepresentationitem);
CREATE TABLE ifc_ifcsectionedsurface ("directrix" bigint, "crosssectionpositions" bigint, "crosssections" bigint) INHERITS (ifc_ifcsurface);
CREATE TABLE ifc_ifcsectionproperties ("sectiontype" text, "startprofile" bigint, "endprofile" bigint) INHERITS (ifc_ifcpredefinedproperties);
CREATE TABLE ifc_ifcsectionreinforcementproperties ("longitudinalstartposition" double precision, "longitudinalendposition" double precision, "transverseposition" double precision, "reinforcementrole" text, "sectiondefinition" bigint, "crosssectionreinforcementdefinitions" bigint) INHERITS (ifc_ifcpredefinedproperties);
CREATE TABLE ifc_ifcsegmentedreferencecurve ("basecurve" bigint, "endpoint" bigint) INHERITS (ifc_ifccompositecurve);
CREATE TABLE ifc_ifcsensor ("predefinedtype" text) INHERITS (ifc_ifcdistributioncontrolelement);
CREATE TABLE ifc_ifcsensortype ("predefinedtype" text) INHERITS (ifc_ifcdistributioncontrolelementtype);
CREATE TABLE ifc_ifcseventhorderpolynomialspiral ("septicterm" double precision, "sexticterm" double precision, "quinticterm" double precision, "quarticterm" double precision, "cubicterm" double precision, "quadraticterm" double precision, "linearterm" double precision, "constantterm" double precision) INHERITS (ifc_ifcspiral);
CREATE TABLE ifc_ifcshadingdevice ("predefinedtype" text) INHERITS (ifc_ifcbuiltelement);
CREATE TABLE ifc_ifcshadingdevicetype ("predefinedtype" text) INHERITS (ifc_ifcbuiltelementtype);
CREATE TABLE ifc_ifcshapeaspect ("name" text, "description" text, "productdefinitional" boolean, "shaperepresentations" bigint, "partofproductdefinitionshape" bigint, "hasexternalreferences" bigint) INHERITS (ifc_instance);
CREATE TABLE ifc_ifcshapemodel ("ofshapeaspect" bigint) INHERITS (ifc_ifcrepresentation);
CREATE TABLE ifc_ifcshaperepresentation () INHERITS (ifc_ifcshapemodel);
CREATE TABLE ifc_ifcshellbasedsurfacemodel ("sbsmboundary" bigint) INHERITS (ifc_ifcgeometricrepresentationitem);
CREATE TABLE ifc_ifcsign ("predefinedtype" text) INHERITS (ifc_ifcelementcomponent);
CREATE TABLE ifc_ifcsignal ("predefinedtype" text) INHERITS (ifc_ifcflowterminal);
CREATE TABLE ifc_ifcsignaltype ("predefinedtype" text) INHERITS (ifc_ifcflowterminaltype);
CREATE TABLE ifc_ifcsigntype ("predefinedtype" text) INHERITS (ifc_ifcelementcomponenttype);
CREATE TABLE ifc_ifcsimplepropertytemplate ("templatetype" text, "primarymeasuretype" text, "secondarymeasuretype" text, "expression" text, "accessstate" text, "enumerators" bigint, "primaryunit" bigint, "secondaryunit" bigint) INHERITS (ifc_ifcpropertytemplate);
CREATE TABLE ifc_ifcsinespiral ("sineterm" double precision, "linearterm" double precision, "constantterm" double precision) INHERITS (ifc_ifcspiral);
CREATE TABLE ifc_ifcsite ("refelevation" double precision, "landtitlenumber" text, "reflatitude" bigint, "reflongitude" bigint, "siteaddress" bigint) INHERITS (ifc_ifcspatialstructureelement);
CREATE TABLE ifc_ifcsiunit ("prefix" text, "name" text) INHERITS (ifc_ifcnamedunit);
CREATE TABLE ifc_ifcslab ("predefinedtype" text) INHERITS (ifc_ifcbuiltelement);
CREATE TABLE ifc_ifcslabtype ("predefinedtype" text) INHERITS (ifc_ifcbuiltelementtype);
CREATE TABLE ifc_ifcslippageconnectioncondition ("slippagex" double precision, "slippagey" double precision, "slippagez" double precision) INHERITS (ifc_ifcstructuralconnectioncondition);
CREATE TABLE ifc_ifcsolardevice ("predefinedtype" text) INHERITS (ifc_ifcenergyconversiondevice);
CREATE TABLE ifc_ifcsolardevicetype ("predefinedtype" text) INHERITS (ifc_ifcenergyconversiondevicetype);
CREATE TABLE ifc_ifcspace ("predefinedtype" text, "elevationwithflooring" double precision, "hascoverings" bigint, "boundedby" bigint) INHERITS (ifc_ifcspatialstructureelement);
CREATE TABLE ifc_ifcspaceheater ("predefinedtype" text) INHERITS (ifc_ifcflowterminal);
CREATE TABLE ifc_ifcspaceheatertype ("predefinedtype" text) INHERITS (ifc_ifcflowterminaltype);
CREATE TABLE ifc_ifcspatialelementtype ("elementtype" text) INHERITS (ifc_ifctypeproduct);
CREATE TABLE ifc_ifcspatialstructureelementtype () INHERITS (ifc_ifcspatialelementtype);
CREATE TABLE ifc_ifcspacetype ("predefinedtype" text, "longname" text) INHERITS (ifc_ifcspatialstructureelementtype);
CREATE TABLE ifc_ifcspatialzone ("predefinedtype" text) INHERITS (ifc_ifcspatialelement);
CREATE TABLE ifc_ifcspatialzonetype ("predefinedtype" text, "longname" text) INHERITS (ifc_ifcspatialelementtype);
CREATE TABLE ifc_ifcsphere ("radius" double precision) INHERITS (ifc_ifccsgprimitive3d);
CREATE TABLE ifc_ifcsphericalsurface ("radius" double precision) INHERITS (ifc_ifcelementarysurface);
CREATE TABLE ifc_ifcstackterminal ("predefinedtype" text) INHERITS (ifc_ifcflowterminal);
CREATE TABLE ifc_ifcstackterminaltype ("predefinedtype" text) INHERITS (ifc_ifcflowterminaltype);
CREATE TABLE ifc_ifcstair ("predefinedtype" text) INHERITS (ifc_ifcbuiltelement);
CREATE TABLE ifc_ifcstairflight ("numberofrisers" integer, "numberoftreads" integer, "riserheight" double precision, "treadlength" double precision, "predefinedtype" text) INHERITS (ifc_ifcbuiltelement);
CREATE TABLE ifc_ifcstairflighttype ("predefinedtype" text) INHERITS (ifc_ifcbuiltelementtype);
CREATE TABLE ifc_ifcstairtype ("predefinedtype" text) INHERITS (ifc_ifcbuiltelementtype);
CREATE TABLE ifc_ifcstructuralactivity ("globalorlocal" text, "appliedload" bigint, "assignedtostructuralitem" bigint) INHERITS (ifc_ifcproduct);
CREATE TABLE ifc_ifcstructuralaction ("destabilizingload" boolean) INHERITS (ifc_ifcstructuralactivity);
CREATE TABLE ifc_ifcstructuralanalysismodel ("predefinedtype" text, "orientationof2dplane" bigint, "loadedby" bigint, "hasresults" bigint, "sharedplacement" bigint) INHERITS (ifc_ifcsystem);
CREATE TABLE ifc_ifcstructuralitem ("assignedstructuralactivity" bigint) INHERITS (ifc_ifcproduct);
CREATE TABLE ifc_ifcstructuralconnection ("appliedcondition" bigint, "connectsstructuralmembers" bigint) INHERITS (ifc_ifcstructuralitem);
CREATE TABLE ifc_ifcstructuralcurveaction ("projectedortrue" text, "predefinedtype" text) INHERITS (ifc_ifcstructuralaction);
CREATE TABLE ifc_ifcstructuralcurveconnection ("axisdirection" bigint) INHERITS (ifc_ifcstructuralconnection);
CREATE TABLE ifc_ifcstructuralmember ("connectedby" bigint) INHERITS (ifc_ifcstructuralitem);
CREATE TABLE ifc_ifcstructuralcurvemember ("predefinedtype" text, "axis" bigint) INHERITS (ifc_ifcstructuralmember);
CREATE TABLE ifc_ifcstructuralcurvemembervarying () INHERITS (ifc_ifcstructuralcurvemember);
CREATE TABLE ifc_ifcstructuralreaction () INHERITS (ifc_ifcstructuralactivity);
CREATE TABLE ifc_ifcstructuralcurvereaction ("predefinedtype" text) INHERITS (ifc_ifcstructuralreaction);
CREATE TABLE ifc_ifcstructurallinearaction () INHERITS (ifc_ifcstructuralcurveaction);
CREATE TABLE ifc_ifcstructuralload ("name" text) INHERITS (ifc_instance);
CREATE TABLE ifc_ifcstructuralloadgroup ("predefinedtype" text, "actiontype" text, "actionsource" text, "coefficient" double precision, "purpose" text, "sourceofresultgroup" bigint, "loadgroupfor" bigint) INHERITS (ifc_ifcgroup);
CREATE TABLE ifc_ifcstructuralloadcase ("selfweightcoefficients" bigint) INHERITS (ifc_ifcstructuralloadgroup);
CREATE TABLE ifc_ifcstructuralloadconfiguration ("values" bigint, "locations" bigint) INHERITS (ifc_ifcstructuralload);
CREATE TABLE ifc_ifcstructuralloadorresult () INHERITS (ifc_ifcstructuralload);
CREATE TABLE ifc_ifcstructuralloadstatic () INHERITS (ifc_ifcstructuralloadorresult);
CREATE TABLE ifc_ifcstructuralloadlinearforce ("linearforcex" double precision, "linearforcey" double precision, "linearforcez" double precision, "linearmomentx" double precision, "linearmomenty" double precision, "linearmomentz" double precision) INHERITS (ifc_ifcstructuralloadstatic);
CREATE TABLE ifc_ifcstructuralloadplanarforce ("planarforcex" double precision, "planarforcey" double precision, "planarforcez" double precision) INHERITS (ifc_ifcstructuralloadstatic);
CREATE TABLE ifc_ifcstructuralloadsingledisplacement ("displacementx" double precision, "displacementy" double precision, "displacementz" double precision, "rotationaldisplacementrx" double precision, "rotationaldisplacementry" double precision, "rotationaldisplacementrz" double precision) INHERITS (ifc_ifcstructuralloadstatic);
CREATE TABLE ifc_ifcstructuralloadsingledisplacementdistortion ("distortion" double precision) INHERITS (ifc_ifcstructuralloadsingledisplacement);
CREATE TABLE ifc_ifcstructuralloadsingleforce ("forcex" double precision, "forcey" double precision, "forcez" double precision, "momentx" double precision, "momenty" double precision, "momentz" double precision) INHERITS (ifc_ifcstructuralloadstatic);
CREATE TABLE ifc_ifcstructuralloadsingleforcewarping ("warpingmoment" double precision) INHERITS (ifc_ifcstructuralloadsingleforce);
CREATE TABLE ifc_ifcstructuralloadtemperature ("deltatconstant" double precision, "deltaty" double precision, "deltatz" double precision) INHERITS (ifc_ifcstructuralloadstatic);
CREATE TABLE ifc_ifcstructuralsurfaceaction ("projectedortrue" text, "predefinedtype" text) INHERITS (ifc_ifcstructuralaction);
CREATE TABLE ifc_ifcstructuralplanaraction () INHERITS (ifc_ifcstructuralsurfaceaction);
CREATE TABLE ifc_ifcstructuralpointaction () INHERITS (ifc_ifcstructuralaction);
CREATE TABLE ifc_ifcstructuralpointconnection ("conditioncoordinatesystem" bigint) INHERITS (ifc_ifcstructuralconnection);
CREATE TABLE ifc_ifcstructuralpointreaction () INHERITS (ifc_ifcstructuralreaction);
CREATE TABLE ifc_ifcstructuralresultgroup ("theorytype" text, "islinear" boolean, "resultforloadgroup" bigint, "resultgroupfor" bigint) INHERITS (ifc_ifcgroup);
CREATE TABLE ifc_ifcstructuralsurfaceconnection () INHERITS (ifc_ifcstructuralconnection);
CREATE TABLE ifc_ifcstructuralsurfacemember ("predefinedtype" text, "thickness" double precision) INHERITS (ifc_ifcstructuralmember);
CREATE TABLE ifc_ifcstructuralsurfacemembervarying () INHERITS (ifc_ifcstructuralsurfacemember);
CREATE TABLE ifc_ifcstructuralsurfacereaction ("predefinedtype" text) INHERITS (ifc_ifcstructuralreaction);
CREATE TABLE ifc_ifcstyleditem ("name" text, "item" bigint, "styles" bigint) INHERITS (ifc_ifcrepresentationitem);
CREATE TABLE ifc_ifcstylemodel () INHERITS (ifc_ifcrepresentation);
CREATE TABLE ifc_ifcstyledrepresentation () INHERITS (ifc_ifcstylemodel);
CREATE TABLE ifc_ifcsubcontractresource ("predefinedtype" text) INHERITS (ifc_ifcconstructionresource);
CREATE TABLE ifc_ifcsubcontractresourcetype ("predefinedtype" text) INHERITS (ifc_ifcconstructionresourcetype);
CREATE TABLE ifc_ifcsubedge ("parentedge" bigint) INHERITS (ifc_ifcedge);
CREATE TABLE ifc_ifcsurfacecurvesweptareasolid ("referencesurface" bigint) INHERITS (ifc_ifcdirectrixcurvesweptareasolid);
CREATE TABLE ifc_ifcsurfacefeature ("predefinedtype" text, "adherestoelement" bigint) INHERITS (ifc_ifcfeatureelement);
CREATE TABLE ifc_ifcsweptsurface ("sweptcurve" bigint, "position" bigint) INHERITS (ifc_ifcsurface);
CREATE TABLE ifc_ifcsurfaceoflinearextrusion ("depth" double precision, "extrudeddirection" bigint) INHERITS (ifc_ifcsweptsurface);
CREATE TABLE ifc_ifcsurfaceofrevolution ("axisposition" bigint) INHERITS (ifc_ifcsweptsurface);
CREATE TABLE ifc_ifcsurfacereinforcementarea ("shearreinforcement" double precision, "surfacereinforcement1" bigint, "surfacereinforcement2" bigint) INHERITS (ifc_ifcstructuralloadorresult);
CREATE TABLE ifc_ifcsurfacestyle ("side" text, "styles" bigint) INHERITS (ifc_ifcpresentationstyle);
CREATE TABLE ifc_ifcsurfacestylelighting ("diffusetransmissioncolour" bigint, "diffusereflectioncolour" bigint, "transmissioncolour" bigint, "reflectancecolour" bigint) INHERITS (ifc_ifcpresentationitem);
CREATE TABLE ifc_ifcsurfacestylerefraction ("refractionindex" double precision, "dispersionfactor" double precision) INHERITS (ifc_ifcpresentationitem);
CREATE TABLE ifc_ifcsurfacestyleshading ("transparency" double precision, "surfacecolour" bigint) INHERITS (ifc_ifcpresentationitem);
CREATE TABLE ifc_ifcsurfacestylerendering ("diffusecolour" text, "transmissioncolour" text, "diffusetransmissioncolour" text, "reflectioncolour" text, "specularcolour" text, "specularhighlight" text, "reflectancemethod" text) INHERITS (ifc_ifcsurfacestyleshading);
CREATE TABLE ifc_ifcsurfacestylewithtextures ("textures" bigint) INHERITS (ifc_ifcpresentationitem);
CREATE TABLE ifc_ifcsweptdisksolid ("radius" double precision, "innerradius" double precision, "startparam" double precision, "endparam" double precision, "directrix" bigint) INHERITS (ifc_ifcsolidmodel);
CREATE TABLE ifc_ifcsweptdisksolidpolygonal ("filletradius" double precision) INHERITS (ifc_ifcsweptdisksolid);
CREATE TABLE ifc_ifcswitchingdevice ("predefinedtype" text) INHERITS (ifc_ifcflowcontroller);
CREATE TABLE ifc_ifcswitchingdevicetype ("predefinedtype" text) INHERITS (ifc_ifcflowcontrollertype);
CREATE TABLE ifc_ifcsystemfurnitureelement ("predefinedtype" text) INHERITS (ifc_ifcfurnishingelement);
CREATE TABLE ifc_ifcsystemfurnitureelementtype ("predefinedtype" text) INHERITS (ifc_ifcfurnishingelementtype);
CREATE TABLE ifc_ifctable ("name" text, "rows" bigint, "columns" bigint) INHERITS (ifc_instance);
CREATE TABLE ifc_ifctablecolumn ("identifier" text, "name" text, "description" text, "unit" bigint, "referencepath" bigint) INHERITS (ifc_instance);
CREATE TABLE ifc_ifctablerow ("isheading" boolean, "rowcells" bigint) INHERITS (ifc_instance);
CREATE TABLE ifc_ifctank ("predefinedtype" text) INHERITS (ifc_ifcflowstoragedevice);
CREATE TABLE ifc_ifctanktype ("predefinedtype" text) INHERITS (ifc_ifcflowstoragedevicetype);
CREATE TABLE ifc_ifctask ("status" text, "workmethod" text, "ismilestone" boolean, "priority" integer, "predefinedtype" text, "tasktime" bigint) INHERITS (ifc_ifcprocess);
CREATE TABLE ifc_ifctasktime ("durationtype" text, "scheduleduration" text, "schedulestart" text, "schedulefinish" text, "earlystart" text, "earlyfinish" text, "latestart" text, "latefinish" text, "freefloat" text, "totalfloat" text, "iscritical" boolean, "statustime" text, "actualduration" text, "actualstart" text, "actualfinish" text, "remainingtime" text, "completion" double precision) INHERITS (ifc_ifcschedulingtime);
CREATE TABLE ifc_ifctasktimerecurring ("recurrence" bigint) INHERITS (ifc_ifctasktime);
CREATE TABLE ifc_ifctasktype ("predefinedtype" text, "workmethod" text) INHERITS (ifc_ifctypeprocess);
CREATE TABLE ifc_ifctelecomaddress ("pagernumber" text, "wwwhomepageurl" text, "telephonenumbers" bigint, "facsimilenumbers" bigint, "electronicmailaddresses" bigint, "messagingids" bigint) INHERITS (ifc_ifcaddress);
CREATE TABLE ifc_ifctendon ("predefinedtype" text, "nominaldiameter" double precision, "crosssectionarea" double precision, "tensionforce" double precision, "prestress" double precision, "frictioncoefficient" double precision, "anchorageslip" double precision, "mincurvatureradius" double precision) INHERITS (ifc_ifcreinforcingelement);
CREATE TABLE ifc_ifctendonanchor ("predefinedtype" text) INHERITS (ifc_ifcreinforcingelement);
CREATE TABLE ifc_ifctendonanchortype ("predefinedtype" text) INHERITS (ifc_ifcreinforcingelementtype);
CREATE TABLE ifc_ifctendonconduit ("predefinedtype" text) INHERITS (ifc_ifcreinforcingelement);
CREATE TABLE ifc_ifctendonconduittype ("predefinedtype" text) INHERITS (ifc_ifcreinforcingelementtype);
CREATE TABLE ifc_ifctendontype ("predefinedtype" text, "nominaldiameter" double precision, "crosssectionarea" double precision, "sheathdiameter" double precision) INHERITS (ifc_ifcreinforcingelementtype);
CREATE TABLE ifc_ifctextliteral ("literal" text, "path" text, "placement" bigint) INHERITS (ifc_ifcgeometricrepresentationitem);
CREATE TABLE ifc_ifctextliteralwithextent ("boxalignment" text, "extent" bigint) INHERITS (ifc_ifctextliteral);
CREATE TABLE ifc_ifctextstyle ("modelordraughting" boolean, "textcharacterappearance" bigint, "textstyle" bigint, "textfontstyle" bigint) INHERITS (ifc_ifcpresentationstyle);
CREATE TABLE ifc_ifctextstylefontmodel ("fontstyle" text, "fontvariant" text, "fontweight" text, "fontsize" text, "fontfamily" bigint) INHERITS (ifc_ifcpredefinedtextfont);
CREATE TABLE ifc_ifctextstylefordefinedfont ("colour" bigint, "backgroundcolour" bigint) INHERITS (ifc_ifcpresentationitem);
CREATE TABLE ifc_ifctextstyletextmodel ("textindent" text, "textalign" text, "textdecoration" text, "letterspacing" text, "wordspacing" text, "texttransform" text, "lineheight" text) INHERITS (ifc_ifcpresentationitem);
CREATE TABLE ifc_ifctexturecoordinategenerator ("mode" text, "parameter" bigint) INHERITS (ifc_ifctexturecoordinate);
CREATE TABLE ifc_ifctexturecoordinateindices ("texcoordindex" bigint, "texcoordsof" bigint, "totexmap" bigint) INHERITS (ifc_instance);
CREATE TABLE ifc_ifctexturecoordinateindiceswithvoids ("innertexcoordindices" bigint) INHERITS (ifc_ifctexturecoordinateindices);
CREATE TABLE ifc_ifctexturemap ("vertices" bigint, "mappedto" bigint) INHERITS (ifc_ifctexturecoordinate);
CREATE TABLE ifc_ifctexturevertex ("coordinates" bigint) INHERITS (ifc_ifcpresentationitem);
CREATE TABLE ifc_ifctexturevertexlist ("texcoordslist" bigint) INHERITS (ifc_ifcpresentationitem);
CREATE TABLE ifc_ifcthirdorderpolynomialspiral ("cubicterm" double precision, "quadraticterm" double precision, "linearterm" double precision, "constantterm" double precision) INHERITS (ifc_ifcspiral);
CREATE TABLE ifc_ifctimeperiod ("starttime" text, "endtime" text) INHERITS (ifc_instance);
CREATE TABLE ifc_ifctimeseriesvalue ("listvalues" bigint) INHERITS (ifc_instance);
CREATE TABLE ifc_ifctopologyrepresentation () INHERITS (ifc_ifcshapemodel);
CREATE TABLE ifc_ifctoroidalsurface ("majorradius" double precision, "minorradius" double precision) INHERITS (ifc_ifcelementarysurface);
CREATE TABLE ifc_ifctrackelement ("predefinedtype" text) INHERITS (ifc_ifcbuiltelement);
CREATE TABLE ifc_ifctrackelementtype ("predefinedtype" text) INHERITS (ifc_ifcbuiltelementtype);
CREATE TABLE ifc_ifctransformer ("predefinedtype" text) INHERITS (ifc_ifcenergyconversiondevice);
CREATE TABLE ifc_ifctransformertype ("predefinedtype" text) INHERITS (ifc_ifcenergyconversiondevicetype);
CREATE TABLE ifc_ifctransportationdevice () INHERITS (ifc_ifcelement);
CREATE TABLE ifc_ifctransportationdevicetype () INHERITS (ifc_ifcelementtype);
CREATE TABLE ifc_ifctransportelement ("predefinedtype" text) INHERITS (ifc_ifctransportationdevice);
CREATE TABLE ifc_ifctransportelementtype ("predefinedtype" text) INHERITS (ifc_ifctransportationdevicetype);
CREATE TABLE ifc_ifctrapeziumprofiledef ("bottomxdim" double precision, "topxdim" double precision, "ydim" double precision, "topxoffset" double precision) INHERITS (ifc_ifcparameterizedprofiledef);
CREATE TABLE ifc_ifctriangulatedfaceset ("closed" boolean, "normals" bigint, "coordindex" bigint, "pnindex" bigint) INHERITS (ifc_ifctessellatedfaceset);
CREATE TABLE ifc_ifctriangulatedirregularnetwork ("flags" bigint) INHERITS (ifc_ifctriangulatedfaceset);
CREATE TABLE ifc_ifctrimmedcurve ("senseagreement" boolean, "masterrepresentation" text, "basiscurve" bigint, "trim1" bigint, "trim2" bigint) INHERITS (ifc_ifcboundedcurve);
CREATE TABLE ifc_ifctshapeprofiledef ("depth" double precision, "flangewidth" double precision, "webthickness" double precision, "flangethickness" double precision, "filletradius" double precision, "flangeedgeradius" double precision, "webedgeradius" double precision, "webslope" double precision, "flangeslope" double precision) INHERITS (ifc_ifcparameterizedprofiledef);
CREATE TABLE ifc_ifctubebundle ("predefinedtype" text) INHERITS (ifc_ifcenergyconversiondevice);
CREATE TABLE ifc_ifctubebundletype ("predefinedtype" text) INHERITS (ifc_ifcenergyconversiondevicetype);
CREATE TABLE ifc_ifcunitarycontrolelement ("predefinedtype" text) INHERITS (ifc_ifcdistributioncontrolelement);
CREATE TABLE ifc_ifcunitarycontrolelementtype ("predefinedtype" text) INHERITS (ifc_ifcdistributioncontrolelementtype);
CREATE TABLE ifc_ifcunitaryequipment ("predefinedtype" text) INHERITS (ifc_ifcenergyconversiondevice);
CREATE TABLE ifc_ifcunitaryequipmenttype ("predefinedtype" text) INHERITS (ifc_ifcenergyconversiondevicetype);
CREATE TABLE ifc_ifcunitassignment ("units" bigint) INHERITS (ifc_instance);
CREATE TABLE ifc_ifcushapeprofiledef ("depth" double precision, "flangewidth" double precision, "webthickness" double precision, "flangethickness" double precision, "filletradius" double precision, "edgeradius" double precision, "flangeslope" double precision) INHERITS (ifc_ifcparameterizedprofiledef);
CREATE TABLE ifc_ifcvalve ("predefinedtype" text) INHERITS (ifc_ifcflowcontroller);
CREATE TABLE ifc_ifcvalvetype ("predefinedtype" text) INHERITS (ifc_ifcflowcontrollertype);
CREATE TABLE ifc_ifcvector ("orientation" bigint, "magnitude" double precision) INHERITS (ifc_ifcgeometricrepresentationitem);
CREATE TABLE ifc_ifcvehicle ("predefinedtype" text) INHERITS (ifc_ifctransportationdevice);
CREATE TABLE ifc_ifcvehicletype ("predefinedtype" text) INHERITS (ifc_ifctransportationdevicetype);
CREATE TABLE ifc_ifcvertex () INHERITS (ifc_ifctopologicalrepresentationitem);
CREATE TABLE ifc_ifcvertexloop ("loopvertex" bigint) INHERITS (ifc_ifcloop);
CREATE TABLE ifc_ifcvertexpoint ("vertexgeometry" bigint) INHERITS (ifc_ifcvertex);
CREATE TABLE ifc_ifcvibrationdamper ("predefinedtype" text) INHERITS (ifc_ifcelementcomponent);
CREATE TABLE ifc_ifcvibrationdampertype ("predefinedtype" text) INHERITS (ifc_ifcelementcomponenttype);
CREATE TABLE ifc_ifcvibrationisolator ("predefinedtype" text) INHERITS (ifc_ifcelementcomponent);
CREATE TABLE ifc_ifcvibrationisolatortype ("predefinedtype" text) INHERITS (ifc_ifcelementcomponenttype);
CREATE TABLE ifc_ifcvirtualelement ("predefinedtype" text) INHERITS (ifc_ifcelement);
CREATE TABLE ifc_ifcvirtualgridintersection ("intersectingaxes" bigint, "offsetdistances" bigint) INHERITS (ifc_instance);
CREATE TABLE ifc_ifcvoidingfeature ("predefinedtype" text) INHERITS (ifc_ifcfeatureelementsubtraction);
CREATE TABLE ifc_ifcwall ("predefinedtype" text) INHERITS (ifc_ifcbuiltelement);
CREATE TABLE ifc_ifcwallstandardcase () INHERITS (ifc_ifcwall);
CREATE TABLE ifc_ifcwalltype ("predefinedtype" text) INHERITS (ifc_ifcbuiltelementtype);
CREATE TABLE ifc_ifcwasteterminal ("predefinedtype" text) INHERITS (ifc_ifcflowterminal);
CREATE TABLE ifc_ifcwasteterminaltype ("predefinedtype" text) INHERITS (ifc_ifcflowterminaltype);
CREATE TABLE ifc_ifcwellknowntext ("wellknowntext" text, "coordinatereferencesystem" bigint) INHERITS (ifc_instance);
CREATE TABLE ifc_ifcwindow ("overallheight" double precision, "overallwidth" double precision, "predefinedtype" text, "partitioningtype" text, "userdefinedpartitioningtype" text) INHERITS (ifc_ifcbuiltelement);
CREATE TABLE ifc_ifcwindowliningproperties ("liningdepth" double precision, "liningthickness" double precision, "transomthickness" double precision, "mullionthickness" double precision, "firsttransomoffset" double precision, "secondtransomoffset" double precision, "firstmullionoffset" double precision, "secondmullionoffset" double precision, "liningoffset" double precision, "liningtopaneloffsetx" double precision, "liningtopaneloffsety" double precision, "shapeaspectstyle" bigint) INHERITS (ifc_ifcpredefinedpropertyset);
CREATE TABLE ifc_ifcwindowpanelproperties ("operationtype" text, "panelposition" text, "framedepth" double precision, "framethickness" double precision, "shapeaspectstyle" bigint) INHERITS (ifc_ifcpredefinedpropertyset);
CREATE TABLE ifc_ifcwindowtype ("predefinedtype" text, "partitioningtype" text, "parametertakesprecedence" boolean, "userdefinedpartitioningtype" text) INHERITS (ifc_ifcbuiltelementtype);
CREATE TABLE ifc_ifcworkcalendar ("predefinedtype" text, "workingtimes" bigint, "exceptiontimes" bigint) INHERITS (ifc_ifccontrol);
CREATE TABLE ifc_ifcworkcontrol ("creationdate" text, "purpose" text, "duration" text, "totalfloat" text, "starttime" text, "finishtime" text, "creators" bigint) INHERITS (ifc_ifccontrol);
CREATE TABLE ifc_ifcworkplan ("predefinedtype" text) INHERITS (ifc_ifcworkcontrol);
CREATE TABLE ifc_ifcworkschedule ("predefinedtype" text) INHERITS (ifc_ifcworkcontrol);
CREATE TABLE ifc_ifcworktime ("startdate" text, "finishdate" text, "recurrencepattern" bigint) INHERITS (ifc_ifcschedulingtime);
CREATE TABLE ifc_ifczone ("longname" text) INHERITS (ifc_ifcsystem);
CREATE TABLE ifc_ifczshapeprofiledef ("depth" double precision, "flangewidth" double precision, "webthickness" double precision, "flangethickness" double precision, "filletradius" double precision, "edgeradius" double precision) INHERITS (ifc_ifcparameterizedprofiledef);

-- 035 IntegrationConcepts
-- Attribute configurations: named mappings between database attributes and the attributes of an
-- external application (AttributeConfigurationMapper, AttributeConfigurationElementMapper).
-- The direction is the number of AttributeConfigurationElementDirection.
CREATE TABLE external_app_configuration (id serial PRIMARY KEY, name text NOT NULL, config_type text NOT NULL,
  applicable_to varchar[], available_to_users boolean NOT NULL DEFAULT false, is_default boolean NOT NULL DEFAULT false);
CREATE TABLE external_app_configuration_element (id serial PRIMARY KEY,
  configuration integer NOT NULL REFERENCES external_app_configuration (id) ON DELETE CASCADE,
  galtenix_attribute_id text NOT NULL, galtenix_attribute_label text, direction integer NOT NULL,
  external_attribute_id text NOT NULL, external_attribute_label text);
-- Named sync setups and their options (SyncSetupMapper, SyncSetupOptionMapper).
CREATE TABLE sync_setup (id serial PRIMARY KEY, name text NOT NULL);
CREATE TABLE sync_setup_option (id serial PRIMARY KEY, sync_setup_id integer NOT NULL REFERENCES sync_setup (id) ON DELETE CASCADE,
  option_key text NOT NULL, option_value text NOT NULL, option_type text NOT NULL);

-- 002/003 IFC import

-- 033 DesktopCommon
-- The product an occurrence is bought as (033 AssignProductImplementation sets it after a product is created for
-- its article); the occurrences the assignments may change, with the user's permission over each (as the product's,
-- through its article's responsibility; 5 without one).
ALTER TABLE occurrence ADD COLUMN IF NOT EXISTS product_id integer REFERENCES offered_article ON DELETE SET NULL;
CREATE VIEW purchase_occurrence_view AS SELECT o.occurrence_id, o.article_id, o.product_id,
  (SELECT coalesce(min(ur.rights), 5) FROM article a JOIN user_responsibility ur ON ur.responsibility = a.responsibility
    AND ur.username = current_user WHERE a.article_id = o.article_id) AS occurrence_permission
  FROM occurrence o;

-- 006 Reports
-- Stored Excel export definitions and the favourites of reports and Excel exports (ReportRepository):
-- a user's own (shared false) or shared with every user.
CREATE TABLE excel_export (id serial PRIMARY KEY, name text);
CREATE TABLE report_favorite (id serial PRIMARY KEY, report_id integer NOT NULL REFERENCES report ON DELETE CASCADE, username text, shared boolean NOT NULL DEFAULT false);
CREATE TABLE excel_export_favorite (id serial PRIMARY KEY, excel_export_id integer NOT NULL REFERENCES excel_export ON DELETE CASCADE, username text, shared boolean NOT NULL DEFAULT false);
-- The technical DB's export views that the Midafen report sources read (MidafenSystemOrComponentMapper,
-- MidafenSystemOrComponentDataMapper, MidafenDocumentInfoMapper), in plainest form: a table each with
-- the columns the mappers read. A row of tdb_export_view is a system, a component or a classification
-- (unique_id); tdb_export_dyn_gui_view holds the tdb DynGui field values of a row (id = its unique_id).
CREATE TABLE tdb_export_view (
  unique_id text PRIMARY KEY, system_id integer, component_id integer, standard_component_id integer, classification_id integer,
  location text, sys_class text, sys_number text, comp_class text, comp_number text, typeunique text, number text,
  item_name text, description text, location_description text, quantity text, quantity_unit text,
  room_id integer, responsibility text, contract_no text, contract_name text, ns3420_code text, ns3420_text text,
  status text, standard_comp_name text, product_name text, alternative_no text, manufacturer_name text,
  supplier_name text, manufacturer_org_no text, supplier_org_no text, project_id text);
CREATE TABLE tdb_export_dyn_gui_view (
  id text NOT NULL, flag_no text NOT NULL, group_no text NOT NULL, group_element_no text NOT NULL, field_no text NOT NULL,
  text_data text, numeric_data numeric NOT NULL DEFAULT 0, logical_data boolean NOT NULL DEFAULT false, html_data text);
CREATE TABLE tdb_document_export_view (
  number text, name text, description text, contract_no text, responsibility text, status text, document_name text,
  size bigint, updated_by text, updated timestamp, document_contract_no text, tdb_file_folder_path text, file_path text, project_id text);
-- The files of systems, components and standard components (the document count of tdb_export_view).
CREATE TABLE IF NOT EXISTS tdb_system_file_map (fileid integer NOT NULL, system_id integer NOT NULL, PRIMARY KEY (fileid, system_id));
CREATE TABLE IF NOT EXISTS tdb_component_file_map (fileid integer NOT NULL, component_id integer NOT NULL, PRIMARY KEY (fileid, component_id));
CREATE TABLE IF NOT EXISTS tdb_standard_component_file_map (fileid integer NOT NULL, component_id integer NOT NULL, PRIMARY KEY (fileid, component_id));

-- 027 Rooms
-- Stored function-programme values of a project (FunctionProgramProjectFieldDataManager; the VO
-- ProjectFieldData names it too).
CREATE TABLE function_program_data_project (
  project_no text NOT NULL, flag_no text NOT NULL, group_no text NOT NULL, group_element_no text NOT NULL,
  field_no text NOT NULL, text_data text, numeric_data numeric, logical_data boolean, html_data text,
  PRIMARY KEY (project_no, flag_no, group_no, group_element_no, field_no));
-- Comparing and merging the equipment of two rooms (CompareOccurrencesService, MergeOccurrencesService).
-- Occurrences are matched by their item: both rooms have it (Equal when quantity and existing quantity
-- agree, else Different), only the source room, or only the target room.
CREATE FUNCTION compare_occurrences_in_rooms(source_room_id integer, target_room_id integer)
RETURNS occurrence_comparison_result[] LANGUAGE sql STABLE AS $$
  SELECT coalesce(array_agg(ROW(s.occurrence_id, t.occurrence_id,
           CASE WHEN s.occurrence_id IS NULL THEN 'OnlyInTarget'
                WHEN t.occurrence_id IS NULL THEN 'OnlyInSource'
                WHEN s.quantity = t.quantity AND s.existing_quantity = t.existing_quantity THEN 'Equal'
                ELSE 'Different' END::occurrence_comparison_status)::occurrence_comparison_result
           ORDER BY coalesce(s.occurrence_id, t.occurrence_id)), '{}')
  FROM (SELECT * FROM occurrence WHERE room_id = source_room_id) s
  FULL JOIN (SELECT * FROM occurrence WHERE room_id = target_room_id) t ON s.article_id = t.article_id
$$;
-- Merges the source room's equipment into the target room: an item only in the source is copied
-- into the target, a differing one takes the source's quantities; the target's own items stay.
CREATE FUNCTION merge_equipment(target_room_id integer, comparison_results occurrence_comparison_result[])
RETURNS void LANGUAGE sql AS $$
  INSERT INTO occurrence (occurrence_no, article_id, room_id, quantity, existing_quantity)
  SELECT o.occurrence_no, o.article_id, target_room_id, o.quantity, o.existing_quantity
  FROM unnest(comparison_results) r JOIN occurrence o ON o.occurrence_id = r.source_occurrence_id
  WHERE r.status = 'OnlyInSource';
  UPDATE occurrence t SET quantity = s.quantity, existing_quantity = s.existing_quantity
  FROM unnest(comparison_results) r JOIN occurrence s ON s.occurrence_id = r.source_occurrence_id
  WHERE r.status = 'Different' AND t.occurrence_id = r.target_occurrence_id AND t.room_id = target_room_id;
$$;

-- 009/028/041 ArchiCAD add-in

-- 039 DesktopDynGui
-- The change log of existing equipment (its last change shown in the Existing Equipment dialog;
-- the log window reads it too).
CREATE TABLE IF NOT EXISTS log_existing_article (id serial PRIMARY KEY, time timestamp NOT NULL DEFAULT now(), username text DEFAULT current_user,
  action text, field text, old_value text, new_value text, note text, existing_article integer);

-- The purchase tree's new items (its context menu: LevelItemTreeWindow.Add): a new order's (addition order's) id and
-- number in its agreement (Order.Save: the next of the agreement's orders), a new tender's number in its tender group
-- (Tender.Save: the group's full number, '-', the next of its tenders), a new tender group's id (TenderGroup.Save).
CREATE SEQUENCE tender_order_order_id_seq;
CREATE SEQUENCE article_tender_structure_id_seq;
CREATE FUNCTION create_order_no(integer) RETURNS text LANGUAGE sql STABLE AS $$
  SELECT (count(*) + 1)::text FROM tender_order WHERE agreement_id = $1 $$;
CREATE FUNCTION create_tender_no(integer) RETURNS text LANGUAGE sql STABLE AS $$
  SELECT tendergroup_no($1) || '-' || (count(*) + 1) FROM tender WHERE tender_structure_id = $1 $$;
